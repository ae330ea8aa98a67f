/*
 * Groups the identifier, file name and metadata criteria that every profile carries. Equality asks
 * each part of this instance to compare itself with the matching part of the other, so it depends
 * on those parts' Equals overrides.
 */
using System;

namespace BellaLin.Models.V1
{
    public class ProcessingObject
    {
        public override bool Equals(object obj)
        {
            if (obj is ProcessingObject)
            {
                ProcessingObject other = obj as ProcessingObject;
                return IdObject.Equals(other.IdObject) &&
                    FileNameObject.Equals(other.FileNameObject) &&
                    MetadataObject.Equals(other.MetadataObject);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public IdObject IdObject { get; set; } = new IdObject();
        public FileNameObject FileNameObject { get; set; } = new FileNameObject();
        public MetadataObject MetadataObject { get; set; } = new MetadataObject();
    }
}
