/*
 * Describes a metadata match by file name, tag, tag content, attribute and attribute value. Two
 * instances are equal only when all five strings match exactly, case included; null or another
 * type never matches.
 */
using System;

namespace BellaLin.Models.V1
{
    public class MetadataObject
    {
        public string FileName { get; set; } = string.Empty;
        public string Tag { get; set; } = string.Empty;
        public string TagContent { get; set; } = string.Empty;
        public string Attribute { get; set; } = string.Empty;
        public string AttributeValue { get; set; } = string.Empty;

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is MetadataObject)
            {
                MetadataObject other = obj as MetadataObject;

                return other.FileName == FileName &&
                    other.Tag == Tag &&
                    other.TagContent == TagContent &&
                    other.Attribute == Attribute &&
                    other.AttributeValue == AttributeValue;
            }
            return false;
        }
    }
}
