/*
 * Tests for view models that are built directly in code, without windows. The Barcode helper makes
 * a complete barcode setting whose millimetre search area of 21, 29.7, 105 and 148.5 is 10% and
 * 50% of a 210 by 297 page, matching its percent Area of 10, 10, 50 and 50, so a dialog that
 * converts the area keeps the setting unchanged. The tests cover sample file names built from
 * macros, barcode validation, the area conversion, how the general tab merges barcodes, and where
 * the user log path falls back to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BellaLin.Models.V1;
using BellaLin.Models.V2;
using BellaLin.Properties;
using BellaLin.ViewModels;
using Xunit;
using IdObject = BellaLin.Models.V2.IdObject;

namespace BellaLin.Tests
{
    /// <summary>
    /// The view models whose classes hold no WPF type, so that Mono can load them.
    /// </summary>
    public class ViewModelTests
    {
        private static IdObject Barcode(string name)
        {
            return new IdObject
            {
                Name = name,
                Content = "INV",
                BarcodeSetting = new List<Barcode> { new Barcode { Type = BarcodeType.CODE39, Enable = true, CheckDigit = true } },
                SearchArea = new Area { Left = 10, Top = 10, Right = 50, Bottom = 50 },
                SearchAreaSize = new AreaSize { Left = 21, Top = 29.7, Right = 105, Bottom = 148.5 },
                Pic = new Pic { Width = 1654, Height = 2339 },
                PicSave = true,
                PicSavePath = "img"
            };
        }

        [Fact]
        public void InsertMacroSampleReplacesMacrosAndAddsCounterAndExtension()
        {
            // The sample replaces each macro with a placeholder, "yyyy" for the year and "[Barcode
            // Information]" for the barcode macro, and adds ".pdf" by default.
            var name = new InsertMacroViewModel("scan_" + Resources.Macro_ComBoxItem_Year + "[BARCODE L(1,3)]", true, false, false, null, "");
            Assert.Equal("scan_yyyy[Barcode Information].pdf", name.SampleFileName);

            // Turning on the end counter adds "000", and switching the format to TIFF changes the
            // extension to ".tif".
            name.NeedAddCounterMacroToEnd = true;
            name.FileFormat = Models.Util.FileFormatString.TIFF;
            Assert.Equal("scan_yyyy[Barcode Information]000.tif", name.SampleFileName);

            // With a folder given, the sample is that folder joined to the placeholder with a
            // backslash, and no extension is added.
            var folder = new InsertMacroViewModel(Resources.Macro_ComBoxItem_FileName, true, true, true, null, "/out");
            Assert.Equal("/out\\[Input Filename]", folder.SampleFileName);
        }

        [Fact]
        public void InsertMacroOffersAMacroToInsertFromTheStart()
        {
            Assert.True(new InsertMacroViewModel("scan", true, false, true, null, "").InsertCommand.CanExecute(null));
        }

        [Fact]
        public void InsertMacroCounterIsTheTokenTheSettingsUse()
        {
            // A literal [COUNTER] in the name is rendered as "000", the same as the counter the
            // end-counter flag adds.
            Assert.Equal("scan000.pdf", new InsertMacroViewModel("scan[COUNTER]", false, false, true, null, "").SampleFileName);
        }

        [Fact]
        public void BarcodeDialogKeepsIdAreaAndPictureAndChecksItsInput()
        {
            var setting = Barcode("Invoice");
            // The list holds names already in use; Validate returns null when the input is
            // accepted and otherwise the warning text to show.
            var dialog = new EditBarcodeViewModel(setting, () => { }, new List<string> { "Taken" });

            Assert.Equal(setting, dialog.GetSettings());
            Assert.Null(dialog.Validate());

            dialog.BarcodeName = "Taken";
            Assert.Equal(Resources.MsgBox_EditBarCodeW_Warning_SameName, dialog.Validate());

            dialog.BarcodeName = "Other";
            // With every barcode row disabled no barcode type is left, which Validate reports with
            // the not-registered warning.
            dialog.DataBarcode.ForEach(row => row.Enable = false);
            Assert.Equal(Resources.MsgBox_EditBarCodeW_Warning_BarCodeNotRegistered, dialog.Validate());
        }

        [Fact]
        public void AreaWindowReturnsTheAreaInMillimetresAndPercent()
        {
            var setting = new IdObject();
            var area = new AreaWindowViewModel(setting, () => { })
            {
                ScanLeft = 21,
                ScanTop = 29.7,
                ScanRight = 105,
                ScanBottom = 148.5
            };

            // SetResult writes the millimetre values unchanged and converts them to percent: 21 of
            // 210 and 29.7 of 297 give 10, while 105 and 148.5 give 50; PicSave is expected to
            // remain false.
            area.SetResult(setting);

            Assert.Equal(new AreaSize { Left = 21, Top = 29.7, Right = 105, Bottom = 148.5 }, setting.SearchAreaSize);
            Assert.Equal(new Area { Left = 10, Top = 10, Right = 50, Bottom = 50 }, setting.SearchArea);
            Assert.False(setting.PicSave);
        }

        [Fact]
        public void GeneralTabGivesBackItsBarcodesAndTakesOnesAddedFromARow()
        {
            var setting = new RuleGeneralSetting { Name = "Rule 1", Mode = ProfileMode.FileName, FileNameObject = new FileNameObject { FileName = "scan" } };
            setting.ProcessingObject.IdObjects.Add(Barcode("A"));
            var general = new GeneralTabItemViewModel(setting);
            Assert.Equal(setting, general.GetSettings());

            List<EditBarcodeViewModel> published = null;
            // The subscription keeps the last list published, which the assertion reads after
            // AddUsedBarcodes.
            general.UpdateBarcodeListSubject.Subscribe(list => published = list);
            var added = new EditBarcodeViewModel(Barcode("B"), true, true);
            // The first entry carries the existing barcode's Id, so it stands for the barcode the
            // tab already has; the second is a new barcode, expected to be added after it under
            // its own Id.
            general.AddUsedBarcodes(new List<EditBarcodeViewModel> { new EditBarcodeViewModel { Id = setting.ProcessingObject.IdObjects[0].Id, Name = "A" }, added });

            Assert.Equal(new[] { "A", "B" }, published.Select(b => b.Name));
            var saved = general.GetSettings().ProcessingObject.IdObjects;
            Assert.Equal(setting.ProcessingObject.IdObjects[0], saved[0]);
            Assert.Equal(added.Id, saved[1].Id);
        }

        [Fact]
        public void UserLogPathFallsBackToTheInstallFolder()
        {
            var install = InstallFolder.Path;
            var setting = Path.Combine(install, "userlogsetting.txt");
            var fallback = Path.Combine(install, "userlog");
            // The fallback to the install folder's userlog subfolder is expected when the file is
            // missing, when it has no path= line, and when that path does not exist; only an
            // existing folder is returned as it is.
            File.Delete(setting);
            Assert.Equal(fallback, InformationSettingViewModel.GetUserLogPath(setting, install));

            File.WriteAllLines(setting, new[] { "filename=userlog.csv" });
            Assert.Equal(fallback, InformationSettingViewModel.GetUserLogPath(setting, install));

            File.WriteAllLines(setting, new[] { "path=" + Path.Combine(install, "missing") });
            Assert.Equal(fallback, InformationSettingViewModel.GetUserLogPath(setting, install));

            File.WriteAllLines(setting, new[] { "path=" + Path.GetTempPath() });
            Assert.Equal(Path.GetTempPath(), InformationSettingViewModel.GetUserLogPath(setting, install));
        }
    }
}
