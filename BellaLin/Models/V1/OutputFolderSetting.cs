/*
 * Holds a profile's output folder choice: a base path plus an optional custom sub-path that may
 * contain macro tokens and barcode commands. It also builds a readable sample of the resulting
 * path. GetOutputFolderSample swaps each barcode command for a placeholder through
 * ReplaceBarcodeCommand, which relies on GetBarcode to scan the text. GetBarcode grows a buffer
 * one character at a time through AppendString, which restarts the buffer whenever ValidBarcode
 * says it can no longer become a command.
 */
using System;
using System.Linq;
using BellaLin.Properties;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BellaLin.Models.V1
{
    public class OutputFolderSetting
    {
        public string FolderPath { get; set; } = string.Empty;
        public string CustomPath { get; set; } = string.Empty;
        public bool FolderPathEnable { get; set; }
        public bool BarcodeEnable { get; set; }

        /// <summary>
        /// BarcodeEnable takes no part, so two settings differing only in that flag compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is OutputFolderSetting)
            {
                OutputFolderSetting other = obj as OutputFolderSetting;
                return other.FolderPathEnable == FolderPathEnable &&
                    other.FolderPath == FolderPath &&
                    other.CustomPath == CustomPath;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public string GetOutputFolderSample()
        {
            string customPath = this.CustomPath;
            if (customPath == string.Empty)
            {
                return FolderPath;
            }
            customPath = ReplaceBarcodeCommand(customPath);
            // Each macro token from the resources becomes a fixed placeholder; for example, the
            // counter token becomes 000 and the year token yyyy, so the sample shows the shape of
            // the path rather than real values.
            customPath = customPath.Replace(Properties.Resources.Macro_ComBoxItem_InfoAll, "[Barcode Information]");
            customPath = customPath.Replace(Properties.Resources.Macrto_ComBoxItem_Counter, "000");
            customPath = customPath.Replace(Properties.Resources.Macro_ComBoxItem_Year, "yyyy");
            customPath = customPath.Replace(Properties.Resources.Macro_ComBoxItem_Month, "MM");
            customPath = customPath.Replace(Properties.Resources.Macro_ComBoxItem_Day, "dd");
            customPath = customPath.Replace(Properties.Resources.Macro_ComBoxItem_Hour, "HH");
            customPath = customPath.Replace(Properties.Resources.Macro_ComBoxItem_Minute, "mm");
            customPath = customPath.Replace(Properties.Resources.Macro_ComBoxItem_Second, "ss");
            customPath = customPath.Replace(Properties.Resources.Macro_ComBoxItem_FileName, "[Input Filename]");

            // One trailing backslash is dropped, and exactly one is put back unless the custom
            // part already starts with one. Base C:\out\ with custom sub gives C:\out\sub, and
            // custom \sub gives the same.
            var folderPath = FolderPath.EndsWith("\\") ? FolderPath.Substring(0, FolderPath.Length - 1) : FolderPath;
            if (!customPath.StartsWith("\\"))
            {
                return folderPath + '\\' + customPath;
            }
            return folderPath + customPath;
        }

        /// <summary>
        /// Replaces the first remaining occurrence of each found command with [Barcode
        /// Information]. A command found twice is listed twice, so both copies are replaced;
        /// abc[BARCODE L(3)] becomes abc[Barcode Information].
        /// </summary>
        public string ReplaceBarcodeCommand(string filename)
        {
            List<string> list = GetBarcode(filename);
            foreach (string barcodeCommand in list)
            {
                var startIndex = filename.IndexOf(barcodeCommand);
                filename = filename.Substring(0, startIndex)
                    + "[Barcode Information]"
                    + filename.Substring(startIndex + barcodeCommand.Length, filename.Length - barcodeCommand.Length - startIndex);
            }
            return filename;
        }

        public List<string> GetBarcode(string customPath)
        {
            // Matches only a whole command: [BARCODE L( or R( holding a number or a quoted text,
            // optionally followed by a comma and then nothing, a non-zero number or a second
            // quoted text, closed by )].
            string barcodePattern = @"^\[BARCODE\s[L|R]\(((([0-9]+)|([""]{1}([\S\s]+)[""]{1}))((([,]((([0]+[1-9]+[0-9]*|[1-9][0-9]*)){0,1}))|([,]([""]{1}([\S\s]+)[""]{1}))){0,1}))\)\]$";

            bool isBarcodeStarted = true;
            string barcode = string.Empty;
            List<string> barcodeList = new List<string>();

            // Traced on abc[BARCODE L(3)]: a, b and c each restart the buffer, and [ restarts it
            // as [. The following characters keep it a valid partial command, and the final ]
            // completes a match.
            foreach (Char c in customPath)
            {
                if (c == '"')//ダブルコートの対応
                {
                    if (isBarcodeStarted)
                    {
                        barcode += c.ToString();
                    }
                }
                else if (c == '[')
                {
                    if (isBarcodeStarted)
                    {
                        barcode = AppendString(barcode, c);
                    }
                    else
                    {
                        barcode = "[";
                        isBarcodeStarted = true;
                    }
                }
                else if (c == ']')
                {
                    // A ] is always appended, then the quote-normalised buffer is tested against
                    // the full pattern. Only a match records the command, clears the buffer and
                    // stops collecting until the next [.
                    barcode = AppendString(barcode, c);

                    if (Regex.IsMatch(ReplaceDoubleQuotChar(barcode), barcodePattern))
                    {
                        isBarcodeStarted = false;
                        barcodeList.Add(barcode);
                        barcode = string.Empty;
                    }
                }
                else if (isBarcodeStarted)
                {
                    barcode = AppendString(barcode, c);
                }
            }
            return barcodeList;
        }

        private string AppendString(string barcode, char c)
        {
            barcode += c.ToString();
            // When the grown buffer can no longer lead to a command, it restarts from the current
            // character alone, so a later [ can still open a new candidate.
            if (!ValidBarcode(ReplaceDoubleQuotChar(barcode)))
            {
                barcode = c.ToString();
            }
            return barcode;
        }

        /// <summary>
        /// 入力された文字列を解析にしやすいように置き換える
        /// ペアとなるダブルクォート記号である場合、
        /// 解析時に文字列の後ろから読んだとき、
        /// 始まりの記号と終わりの記号として判断できなくなるため、
        /// 偶数番目のダブルクォートを先頭側ペアのクォートだと思わせる文字置き換え作る。
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        private string ReplaceDoubleQuotChar(string barcode)
        {
            // IsBeginQuot tracks whether the scan is inside a quoted text. Each quote run is
            // swapped in place, at the first index of that run, for a string of equal length. The
            // run keeps its first quote when it opens a text and its last when it closes one, and
            // the rest become underscores. For example, "a""b" becomes "a__b".
            bool IsBeginQuot = false;
            foreach (string quoteList in GetQuotList(barcode))
            {
                string replaceBarcode = string.Empty;
                int mod = quoteList.Length % 2;
                if (IsBeginQuot == true)
                {
                    if (mod == 1)
                    {
                        IsBeginQuot = false;
                        replaceBarcode = quoteList.Substring(0, quoteList.Length - 1).Replace("\"", "_") + "\"";
                    }
                    else
                    {
                        replaceBarcode = quoteList.Replace("\"", "_");
                    }
                }
                else
                {
                    if (mod == 1)
                    {
                        IsBeginQuot = true;
                        replaceBarcode = "\"" + quoteList.Substring(0, quoteList.Length - 1).Replace("\"", "_");
                    }
                    else
                    {
                        replaceBarcode = "\"" + quoteList.Substring(0, quoteList.Length - 2).Replace("\"", "_") + "\"";
                    }
                }
                int index = barcode.IndexOf(quoteList);
                int length = barcode.Length;
                barcode = barcode.Substring(0, index) + replaceBarcode + barcode.Substring(replaceBarcode.Length + index, length - index - replaceBarcode.Length);
            }
            return barcode;
        }

        /// <summary>
        /// Collects runs of consecutive double quotes in order, ignoring other characters. A run
        /// that reaches the end of the text is added by the last-index check, since no later
        /// character flushes it.
        /// </summary>
        private List<string> GetQuotList(string barcode)
        {
            List<string> quoteList = new List<string>();
            string oneQuotList = string.Empty;
            for (int i = 0; i < barcode.Length; i++)
            {
                if (barcode[i] == '"')
                {
                    oneQuotList += barcode[i].ToString();
                    if (i == barcode.Length - 1)
                    {
                        quoteList.Add(oneQuotList);
                    }
                }
                else
                {
                    if (oneQuotList != string.Empty)
                    {
                        quoteList.Add(oneQuotList);
                        oneQuotList = string.Empty;
                    }
                }
            }

            return quoteList;
        }

        private bool ValidBarcode(string barcode)
        {
            string barcodeStart = "[BARCODE L(";
            string barcodeEnd = "[BARCODE R(";

            // Any prefix of the two command openings is accepted, so the buffer survives while
            // [BARCODE L( is still being built up.
            if (barcodeStart.StartsWith(barcode) || barcodeEnd.StartsWith(barcode))
            {
                return true;
            }

            if (barcode.StartsWith(barcodeStart) || barcode.StartsWith(barcodeEnd))
            {
                // Quotes are counted after normalisation, so doubled quotes inside a text do not
                // count; more than four cannot form two quoted texts.
                int quoteCount = barcode.Where(n => n == '\"').Count();
                if (quoteCount > 4)
                {
                    return false;
                }

                string subBarcode = new string(barcode.Skip(barcodeStart.Length).ToArray()); // Barcode Command is followed by barcodeTuple

                switch (quoteCount)
                {
                    case 1:
                        return Regex.IsMatch(subBarcode, @"^([0-9]+[,]){0,1}[""]{1}([\S\s]*)$");
                    case 2:
                        return Regex.IsMatch(subBarcode, @"^([0-9]+)[,]{1}(([""]{1}([\S\s]+)[""]{1}))\){0,1}\]{0,1}$")
                            || Regex.IsMatch(subBarcode, @"^(([""]{1}([\S\s]+)[""]{1}))([,]|([,]{1}([0-9]+)){0,1})\){0,1}\]{0,1}$");
                    case 3:
                        return Regex.IsMatch(subBarcode, @"^(([""]{1}([\S\s]+)[""]{1}))[,]{1}(([""]{1}([\S\s]*)[""]{0,1}))$");
                    case 4:
                        return Regex.IsMatch(subBarcode, @"^[""][\S\s]+[""][,][""][\S\s]+[""]\){0,1}\]{0,1}$");
                    default:
                        // With no quotes, the whole buffer is checked as a numeric command: a
                        // number, optionally a comma and another number, then an optional ) and ].
                        // Both [BARCODE L(3 and [BARCODE L(3,5)] pass.
                        return Regex.IsMatch(barcode, @"^\[BARCODE\s[L|R]\(([0-9]+)([,]|([,](([0-9]+))){0,1})\){0,1}\]{0,1}$");
                }
            }
            return false;
        }
    }
}
