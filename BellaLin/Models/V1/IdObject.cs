/*
 * Lists the supported barcode symbologies and describes an identifier to look for: its content,
 * barcode settings, check-digit flag and search area. Equality needs matching content, flag and
 * area, plus the same barcode settings in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaLin.Models.V1
{
    public enum BarcodeType
    {
        CODE39,
        ITF,
        CODABAR,
        CODE93,
        CODE128,
        GS1_128,
        UPC_A,
        UPC_E,
        EAN_8,
        EAN_13,
        QR_CODE,
        DATAMATRIX,
        PDF417
    }

    public class IdObject
    {
        public string Content { get; set; } = string.Empty;
        public List<Barcode> BarcodeSetting { get; set; } = new List<Barcode>();
        public bool ContainCheckDigit { get; set; }
        public Area SearchArea { get; set; } = new Area();

        public override bool Equals(object obj)
        {
            if (obj is IdObject)
            {
                IdObject other = obj as IdObject;

                return Content == other.Content
                    && ContainCheckDigit == other.ContainCheckDigit
                    && SearchArea.Equals(other.SearchArea)
                    && SettingIsEquals(other.BarcodeSetting);
            }
            return false;
        }

        private bool SettingIsEquals(List<Barcode> settings)
        {
            // The lengths must agree first. Both lists are then sorted by Type and paired by
            // position, so the same settings listed in another order still match. OrderBy is
            // stable, so settings sharing a Type keep their list order.
            if (settings.Count == BarcodeSetting.Count)
            {
                return settings.OrderBy(n => n.Type).Zip(BarcodeSetting.OrderBy(n => n.Type), (m, n) => n.Equals(m)).All(n => n);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
