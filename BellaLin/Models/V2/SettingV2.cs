/*
 * Defines settings objects for output, monitoring, rule profiles and profile separation, each with
 * an Equals that compares values member by member. Equality reaches down through nested objects:
 * RuleGeneralSetting compares its ProcessingObject, which compares its IdObjects in order, which
 * compare their Barcode entries in order; RuleSeparationSetting likewise walks its
 * SeparationProfiles. String properties start non-null and object properties start as new
 * instances, so the comparisons can call Equals on them without null checks for freshly built
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Models.V1;
using Barcode = BellaLin.Models.V1.Barcode;

namespace BellaLin.Models.V2
{
    /// <summary>
    /// 「ファイル移動」機能における出力設定を表すクラス
    /// </summary>
    public class FileMoveOutputSetting
    {
        /// <summary>
        /// バーコード出力フォルダのパス
        /// </summary>
        public string FolderPath { get; set; } = string.Empty;

        /// <summary>
        /// 出力するバーコードのカスタムパス
        /// </summary>
        public string CustomPath { get; set; } = string.Empty;

        /// <summary>
        /// ページ内バーコードの探索座標
        /// </summary>
        public string Position { get; set; } = "bottom";

        /// <summary>
        /// バーコード出力にチェックが付いているか否かのフィールド
        /// </summary>
        public bool BarcodeEnable { get; set; }

        /// <summary>
        /// 追記書き出しを有効にするのフラグ
        /// </summary>
        public bool AppendWriteMode { get; set; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // FolderPath and CustomPath default to empty strings, so two new instances are equal,
            // while a null path against an empty one is not.
            var other = obj as FileMoveOutputSetting;
            // Compares all five properties with ordinal, case-sensitive string equality, so a
            // Position of "Bottom" differs from the default "bottom".
            return other != null && other.FolderPath == FolderPath &&
                   other.BarcodeEnable == BarcodeEnable &&
                   other.CustomPath == CustomPath &&
                   other.AppendWriteMode == AppendWriteMode &&
                   other.Position == Position;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// 「ファイル移動」機能における設定(監視)を表すクラス
    /// </summary>
    public class FileMoveGeneralSetting
    {
        /// <summary>
        /// 監視の有効/無効
        /// </summary>
        public bool Monitoring { get; set; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var other = obj as FileMoveGeneralSetting;
            // Equal when both monitor or both do not; null or any other type gives false.
            return other != null && other.Monitoring == Monitoring;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// 「ルールベース」機能における基本プロファイル情報を表すクラス
    /// </summary>
    public class RuleGeneralSetting
    {
        /// <summary>
        /// プロファイルのモード
        /// </summary>
        public ProfileMode Mode { get; set; }
        /// <summary>
        /// Compared with == in Equals, so names differing only by case count as different profiles.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// ファイル名を用いるか否かにおける設定値(ファイル名をどのようにバーコード内容に挿入するか)
        /// </summary>
        public FileNameObject FileNameObject { get; set; } = new FileNameObject();

        /// <summary>
        /// ファイル名を用いるか否かにおける設定値(メタデータの出力先およびパッチング)
        /// </summary>
        public MetadataObject MetadataObject { get; set; } = new MetadataObject();

        /// <summary>
        /// バーコード探索設定
        /// </summary>
        public ProcessingObject ProcessingObject { get; set; } = new ProcessingObject();

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var other = obj as RuleGeneralSetting;
            // FileNameObject counts only in FileName mode and MetadataObject only in Metadata
            // mode; for example, two Metadata-mode settings with the same name, metadata and
            // processing but different FileNameObject values are equal. The nested Equals is
            // called on other's object, so that object must not be null.
            return other != null && other.Name == Name && other.Mode == Mode &&
                   (Mode != ProfileMode.FileName || other.FileNameObject.Equals(FileNameObject)) &&
                   (Mode != ProfileMode.Metadata || other.MetadataObject.Equals(MetadataObject)) &&
                   other.ProcessingObject.Equals(ProcessingObject);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// 「ルールベース」機能における設定(バーコード探索処理)を表すクラス
    /// </summary>
    public class ProcessingObject
    {
        /// <summary>
        /// ページ内のバーコード探索の設定値
        /// </summary>
        public List<IdObject> IdObjects { get; set; } = new List<IdObject>();

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A null or non-ProcessingObject argument gives false before any list is touched.
            var other = obj as ProcessingObject;
            if (other == null)
            {
                return false;
            }

            // Zip stops at the shorter list, so the counts are checked first; without this, [A]
            // and [A, B] would compare equal.
            if (other.IdObjects.Count != IdObjects.Count)
            {
                return false;
            }

            // Pairs items by position, so the same IdObjects in a different order, [A, B] against
            // [B, A], are not equal.
            return other.IdObjects.Zip(IdObjects, (x, y) => x.Equals(y)).All(x => x);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// サーチの範囲と内容（テキスト or 画像 , TEXTの場合はメタデータへ内容を送られる）内容 の組み合わせを表すクラス
    /// </summary>
    public class IdObject
    {
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// コンテンツID
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// コンテンツ
        /// </summary>
        public string Content { get; set; } = string.Empty;

        /// <summary>
        /// 検査対象バーコードID
        /// </summary>
        public string BarcodeId { get; set; } = string.Empty;

        /// <summary>
        /// バーコードの明暗情報設定
        /// </summary>
        public List<Barcode> BarcodeSetting { get; set; } = new List<Barcode>();

        /// <summary>
        /// バーコード画像保存設定
        /// </summary>
        public Pic Pic { get; set; } = new Pic();

        /// <summary>
        /// バーコード画像を保存するか否か
        /// </summary>
        public bool PicSave { get; set; }

        /// <summary>
        /// バーコード画像保存パス
        /// </summary>
        public string PicSavePath { get; set; } = string.Empty;

        /// <summary>
        /// バーコードの探索範囲サイズ
        /// </summary>
        public AreaSize SearchAreaSize { get; set; } = new AreaSize();

        /// <summary>
        /// バーコードの探索範囲座標情報
        /// </summary>
        public Area SearchArea { get; set; } = new Area();

        /// <summary>
        /// チェックディジットを含んだバーコードか否か
        /// </summary>
        public bool ContainCheckDigit { get; set; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Returns false for null or any other type, so the comparison never throws on the
            // argument itself.
            var other = obj as IdObject;
            if (other == null)
            {
                return false;
            }

            // Every IdObject built with new gets a fresh Guid, so two objects filled with
            // identical values differ here until their Id is copied over; CompareWithoutId treats
            // them as equal.
            if (other.Name != Name ||
                other.Id != Id ||
                other.Content != Content ||
                other.PicSave != PicSave ||
                other.BarcodeId != BarcodeId ||
                other.PicSavePath != PicSavePath ||
                !other.SearchArea.Equals(SearchArea) ||
                !other.SearchAreaSize.Equals(SearchAreaSize) ||
                other.ContainCheckDigit != ContainCheckDigit ||
                other.BarcodeSetting.Count != BarcodeSetting.Count)
            {
                return false;
            }

            // With the counts equal, each Barcode entry must equal the one at the same position.
            return other.BarcodeSetting.Zip(BarcodeSetting, (x, y) => x.Equals(y)).All(x => x);
        }

        /// <summary>
        /// IDを除いてを比較する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool CompareWithoutId(IdObject obj)
        {
            // Runs the same checks as Equals except Id; obj is dereferenced without a null check,
            // so callers must pass a non-null entry.
            if (obj.Name != Name ||
                obj.Content != Content ||
                obj.PicSave != PicSave ||
                obj.BarcodeId != BarcodeId ||
                obj.PicSavePath != PicSavePath ||
                !obj.SearchArea.Equals(SearchArea) ||
                !obj.SearchAreaSize.Equals(SearchAreaSize) ||
                obj.ContainCheckDigit != ContainCheckDigit ||
                obj.BarcodeSetting.Count != BarcodeSetting.Count)
            {
                return false;
            }

            return obj.BarcodeSetting.Zip(BarcodeSetting, (x, y) => x.Equals(y)).All(x => x);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// 「プロファイル分離」機能における設定を表すクラス(分離方法に関する部分)
    /// </summary>
    public class RuleSeparationSetting
    {
        /// <summary>
        /// 分離方法に関する設定値
        /// </summary>
        public SeparationGeneralSetting SeparationMode { get; set; } = new SeparationGeneralSetting();

        /// <summary>
        /// プロファイル分離機能における(決められたページ数で分ける方法ではない)すべてのプロファイル設定
        /// </summary>
        public List<SeparationProfile> SeparationProfiles { get; set; } = new List<SeparationProfile>();

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var other = obj as RuleSeparationSetting;
            if (other == null)
            {
                return false;
            }

            // The separation mode settings must match and the profile lists must have equal
            // length, since Zip alone would ignore extra profiles.
            if (!other.SeparationMode.Equals(SeparationMode) ||
                other.SeparationProfiles.Count != SeparationProfiles.Count)
            {
                return false;
            }

            // Profiles are matched by list position, not by their ID values, so reordering the
            // list changes equality even if each profile keeps its ID.
            return other.SeparationProfiles.Zip(SeparationProfiles, (x, y) => x.Equals(y)).All(x => x);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// 「プロファイル分離」機能におけるプロファイル設定を表すクラス
    /// </summary>
    public class SeparationProfile
    {
        /// <summary>
        /// プロファイルのID(ソート順)
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// プロファイルの有効/無効
        /// </summary>
        public bool Monitoring { get; set; } = true;

        /// <summary>
        /// プロファイルの分け条件設定値
        /// </summary>
        public string SelectedBarcodeName { get; set; } = string.Empty;

        /// <summary>
        /// プロファイルの出力先設定値
        /// </summary>
        public OutputSettings OutputSetting { get; set; } = new OutputSettings();

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Monitoring defaults to true here, unlike in SeparationGeneralSetting, so a new
            // profile and one whose Monitoring was switched off are unequal.
            var other = obj as SeparationProfile;
            // ID takes part in the comparison, so two profiles with the same barcode name and
            // output but IDs 1 and 2 are unequal.
            return other != null && other.ID == ID && other.Monitoring == Monitoring &&
                   other.SelectedBarcodeName == SelectedBarcodeName && other.OutputSetting.Equals(OutputSetting);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// 「プロファイル分離機能」における分離方法に関する設定値を表すクラス
    /// </summary>
    public class SeparationGeneralSetting
    {
        /// <summary>
        /// 監視グループの有効 (i.e. プロファイルの有効/無効ではない)
        /// </summary>
        public bool Monitoring { get; set; }

        /// <summary>
        /// 設定した分離方法
        /// </summary>
        public SeparationMode Mode { get; set; } = SeparationMode.SpecifiedProfile;

        /// <summary>
        /// 一部のみを分離する方法を用いるときの分割するページ数
        /// </summary>
        public string PageCount { get; set; } = "1";

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Mode defaults to SpecifiedProfile and PageCount to "1", so two new instances compare
            // equal.
            var other = obj as SeparationGeneralSetting;
            // PageCount is compared as text, so "01" and "1" are unequal even though both parse to
            // 1.
            return other != null && other.Monitoring == Monitoring && other.PageCount == PageCount &&
                   other.Mode == Mode;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
