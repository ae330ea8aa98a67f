/*
 * Defines the XML-serialized V1 barcode reading settings. Area holds a rectangular search region,
 * and Barcode holds the options for one barcode type. Both compare field by field through Equals.
 * Barcode also has static lookups that map a BarcodeType to its localized display name and tell
 * which types offer check-digit and full-ASCII options.
 */
using System;
using System.Xml.Serialization;

namespace BellaLin.Models.V1
{
    /// <summary>
    /// 矩形範囲を管理するクラス
    /// </summary>
    public class Area
    {
        /// <summary>
        /// 検索領域の左上の座標
        /// </summary>
        [XmlAttribute("Left")]
        public double Left { get; set; }
        /// <summary>
        /// 検索領域の左上の座標
        /// </summary>
        [XmlAttribute("Top")]
        public double Top { get; set; }
        /// <summary>
        /// 検索領域の右下の座標
        /// </summary>
        [XmlAttribute("Right")]
        public double Right { get; set; } = 100;   // 全体を読むように設定。
        /// <summary>
        /// 検索領域の右下の座標
        /// </summary>
        [XmlAttribute("Bottom")]
        public double Bottom { get; set; } = 100;   // 全体を読むように設定。

        /// <summary>
        /// リセット
        /// </summary>
        public void Clear()
        {
            // Restores the same values the property initializers give a new Area: 0 to 100 on both
            // axes.
            Left = 0.0;
            Top = 0.0;
            Right = 100.0;
            Bottom = 100.0;
        }

        /// <summary>
        /// 範囲を設定する。負の値は0にする。
        /// </summary>
        public void SetArea(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
            // Only negative values are clamped, to 0. Values above 100, or a left greater than its
            // right, are kept as given, so (-5, 10, 120, 50) becomes (0, 10, 120, 50).
            Left = Left < 0.0 ? 0.0 : Left;
            Top = Top < 0.0 ? 0.0 : Top;
            Right = Right < 0.0 ? 0.0 : Right;
            Bottom = Bottom < 0.0 ? 0.0 : Bottom;
        }

        /// <summary>
        /// Compares all four edges with exact floating-point equality; any object that is not an
        /// Area, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Area a)
            {
                return a.Bottom == Bottom && a.Top == Top && a.Left == Left && a.Right == Right;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// バーコードの情報を管理するクラス
    /// </summary>
    public class Barcode
    {
        /// <summary>
        /// バーコードの種類
        /// </summary>
        [XmlAttribute("Type")]
        public BarcodeType Type { get; set; }
        /// <summary>
        /// バーコードを有効にするかどうか
        /// </summary>
        [XmlAttribute("Enable")]
        public bool Enable { get; set; }
        /// <summary>
        /// チェックデジットを使用するかどうか
        /// </summary>
        [XmlAttribute("CheckDigit")]
        public bool CheckDigit { get; set; }
        /// <summary>
        /// フルアスキーコードを使用するかどうか
        /// </summary>
        [XmlAttribute("FullAscii")]
        public bool FullAscii { get; set; }

        /// <summary>
        /// Two barcodes are equal only when the type and all three flags match; any object that is
        /// not a Barcode, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Barcode b)
            {
                return Type == b.Type && Enable == b.Enable && CheckDigit == b.CheckDigit && FullAscii == b.FullAscii;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the localized resource string for each listed type. Any other value yields an
        /// empty string, which CreateIdObject in AppSettingV1Helper then places in its comma-joined
        /// list.
        /// </summary>
        public static string GetBarcodeName(BarcodeType type)
        {
            switch (type)
            {
                case BarcodeType.CODE39: return Properties.Resources.Barcode_CODE39;
                case BarcodeType.ITF: return Properties.Resources.Barcode_ITF;
                case BarcodeType.CODABAR: return Properties.Resources.Barcode_CODABAR;
                case BarcodeType.CODE93: return Properties.Resources.Barcode_CODE93;
                case BarcodeType.CODE128: return Properties.Resources.Barcode_CODE128;
                case BarcodeType.GS1_128: return Properties.Resources.Barcode_GS1_128;
                case BarcodeType.UPC_A: return Properties.Resources.Barcode_UPC_A;
                case BarcodeType.UPC_E: return Properties.Resources.Barcode_UPC_E;
                case BarcodeType.EAN_8: return Properties.Resources.Barcode_EAN_8;
                case BarcodeType.EAN_13: return Properties.Resources.Barcode_EAN_13;
                case BarcodeType.QR_CODE: return Properties.Resources.Barcode_QR;
                case BarcodeType.DATAMATRIX: return Properties.Resources.Barcode_Datamatrix;
                case BarcodeType.PDF417: return Properties.Resources.Barcode_PDF417;
            }
            return "";
        }

        /// <summary>
        /// 選択可能かどうかを返します。
        /// </summary>
        /// <returns></returns>
        public static bool IsSelectableCheckDigit(BarcodeType type)
        {
            // Only CODE39, ITF and CODABAR report a selectable check digit, and all three are also
            // among the types IsDefinedCheckDigit accepts.
            switch (type)
            {
                case BarcodeType.CODE39:
                case BarcodeType.ITF:
                case BarcodeType.CODABAR:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// チェックデジットが定義されている物
        /// </summary>
        /// <returns></returns>
        public static bool IsDefinedCheckDigit(BarcodeType type)
        {
            // Returns true for the ten listed types; QR_CODE, DATAMATRIX, PDF417 and any other
            // value return false.
            switch (type)
            {
                case BarcodeType.CODE39:
                case BarcodeType.ITF:
                case BarcodeType.CODABAR:
                case BarcodeType.CODE93:
                case BarcodeType.CODE128:
                case BarcodeType.GS1_128:
                case BarcodeType.UPC_A:
                case BarcodeType.UPC_E:
                case BarcodeType.EAN_8:
                case BarcodeType.EAN_13:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// 選択可能かどうかを返します。
        /// </summary>
        /// <returns></returns>
        public static bool IsSelectableFullAscii(BarcodeType type)
        {
            // Full ASCII is selectable only for CODE39 and CODE93; every other type returns false.
            switch (type)
            {
                case BarcodeType.CODE39:
                case BarcodeType.CODE93:
                    return true;

                default:
                    return false;
            }
        }
    }
}
