namespace BellaLin.Properties {
    /// <summary>
    ///   說明資源類別，用於查詢當地語系化的字串等等。
    /// </summary>
    // 這個類別是藉由 StronglyTypedResourceBuilder
    // 類別透過類似 ResGen 或 Visual Studio 的工具自動產生。
    // 若要加入或移除成員，請編輯 .ResX 檔，然後重新執行 ResGen
    // (利用 /str 選項) 或重建 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaLin.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒的 CurrentUICulture 屬性，對所有
        ///   使用這個強型別資源類別的資源查閱進行覆寫。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AddRuleW_Button_AddSetting {
            get {
                return ResourceManager.GetString("AddRuleW_Button_AddSetting", resourceCulture);
            }
        }
        
        public static string AddRuleW_ButtonIcon_AddCounterSelected {
            get {
                return ResourceManager.GetString("AddRuleW_ButtonIcon_AddCounterSelected", resourceCulture);
            }
        }
        
        public static string AddRuleW_ButtonIcon_NoBarCode {
            get {
                return ResourceManager.GetString("AddRuleW_ButtonIcon_NoBarCode", resourceCulture);
            }
        }
        
        public static string AddRuleW_ButtonIcon_NoFile {
            get {
                return ResourceManager.GetString("AddRuleW_ButtonIcon_NoFile", resourceCulture);
            }
        }
        
        public static string AddRuleW_ButtonIcon_NoRule {
            get {
                return ResourceManager.GetString("AddRuleW_ButtonIcon_NoRule", resourceCulture);
            }
        }
        
        public static string AddRuleW_ButtonIcon_NotPDF {
            get {
                return ResourceManager.GetString("AddRuleW_ButtonIcon_NotPDF", resourceCulture);
            }
        }
        
        public static string AddRuleW_ButtonIcon_SubTitle {
            get {
                return ResourceManager.GetString("AddRuleW_ButtonIcon_SubTitle", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_Button_MetadataSetting {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_Button_MetadataSetting", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_GridColumn_BarCodeType {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_GridColumn_BarCodeType", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_GridColumn_MessageBarCode {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_GridColumn_MessageBarCode", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_GridColumn_Name {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_GridColumn_Name", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_GridColumn_SpecifiedArea {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_GridColumn_SpecifiedArea", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_RadioButton_AllFiles {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_RadioButton_AllFiles", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_RadioButton_Assign {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_RadioButton_Assign", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_RadioButton_metadata {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_RadioButton_metadata", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_TextBlock_BarcodeUse {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_TextBlock_BarcodeUse", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_TextBlock_RuleName {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_TextBlock_RuleName", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_TextBlock_TargetFile {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_TextBlock_TargetFile", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_TextBox_Rules {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_TextBox_Rules", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_TextBox_Scanned {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_TextBox_Scanned", resourceCulture);
            }
        }
        
        public static string AddRuleW_GeneralSetting_Title {
            get {
                return ResourceManager.GetString("AddRuleW_GeneralSetting_Title", resourceCulture);
            }
        }
        
        public static string AddRuleW_HeadTitle {
            get {
                return ResourceManager.GetString("AddRuleW_HeadTitle", resourceCulture);
            }
        }
        
        public static string AddRuleW_ReName_CheckBox_AddToInformation {
            get {
                return ResourceManager.GetString("AddRuleW_ReName_CheckBox_AddToInformation", resourceCulture);
            }
        }
        
        public static string AddRuleW_ReName_CheckBox_ChangeFilename {
            get {
                return ResourceManager.GetString("AddRuleW_ReName_CheckBox_ChangeFilename", resourceCulture);
            }
        }
        
        public static string AddRuleW_ReName_CheckBox_RenameFile {
            get {
                return ResourceManager.GetString("AddRuleW_ReName_CheckBox_RenameFile", resourceCulture);
            }
        }
        
        public static string AddRuleW_ReName_CheckBox_RenameToSpecified {
            get {
                return ResourceManager.GetString("AddRuleW_ReName_CheckBox_RenameToSpecified", resourceCulture);
            }
        }
        
        public static string AddRuleW_ReName_TextBlock_AddComment {
            get {
                return ResourceManager.GetString("AddRuleW_ReName_TextBlock_AddComment", resourceCulture);
            }
        }
        
        public static string AddRuleW_ReName_TextBlock_FileName {
            get {
                return ResourceManager.GetString("AddRuleW_ReName_TextBlock_FileName", resourceCulture);
            }
        }
        
        public static string AddRuleW_ReName_TextBlock_InputInfo {
            get {
                return ResourceManager.GetString("AddRuleW_ReName_TextBlock_InputInfo", resourceCulture);
            }
        }
        
        public static string AddRuleW_ReName_Title {
            get {
                return ResourceManager.GetString("AddRuleW_ReName_Title", resourceCulture);
            }
        }
        
        public static string AddRuleW_Save_CheckBox_MoveFiles {
            get {
                return ResourceManager.GetString("AddRuleW_Save_CheckBox_MoveFiles", resourceCulture);
            }
        }
        
        public static string AddRuleW_Save_CheckBox_SaveDestination {
            get {
                return ResourceManager.GetString("AddRuleW_Save_CheckBox_SaveDestination", resourceCulture);
            }
        }
        
        public static string AddRuleW_Save_TextBlock_AppendWriteMode {
            get {
                return ResourceManager.GetString("AddRuleW_Save_TextBlock_AppendWriteMode", resourceCulture);
            }
        }
        
        public static string AddRuleW_Save_TextBlock_AppendWriteMode_Description {
            get {
                return ResourceManager.GetString("AddRuleW_Save_TextBlock_AppendWriteMode_Description", resourceCulture);
            }
        }
        
        public static string AddRuleW_Save_TextBlock_ByNewName {
            get {
                return ResourceManager.GetString("AddRuleW_Save_TextBlock_ByNewName", resourceCulture);
            }
        }
        
        public static string AddRuleW_Save_TextBlock_Folders {
            get {
                return ResourceManager.GetString("AddRuleW_Save_TextBlock_Folders", resourceCulture);
            }
        }
        
        public static string AddRuleW_Save_TextBlock_UseNewRule {
            get {
                return ResourceManager.GetString("AddRuleW_Save_TextBlock_UseNewRule", resourceCulture);
            }
        }
        
        public static string AddRuleW_Save_TextBock_SampleFolder {
            get {
                return ResourceManager.GetString("AddRuleW_Save_TextBock_SampleFolder", resourceCulture);
            }
        }
        
        public static string AddRuleW_Save_Title {
            get {
                return ResourceManager.GetString("AddRuleW_Save_Title", resourceCulture);
            }
        }
        
        public static string AddRuleW_Split_CheckBox_DeleteSeparator {
            get {
                return ResourceManager.GetString("AddRuleW_Split_CheckBox_DeleteSeparator", resourceCulture);
            }
        }
        
        public static string AddRuleW_Split_CheckBox_SplitFile {
            get {
                return ResourceManager.GetString("AddRuleW_Split_CheckBox_SplitFile", resourceCulture);
            }
        }
        
        public static string AddRuleW_Split_ComboxItem_Add {
            get {
                return ResourceManager.GetString("AddRuleW_Split_ComboxItem_Add", resourceCulture);
            }
        }
        
        public static string AddRuleW_Split_ComboxItem_None {
            get {
                return ResourceManager.GetString("AddRuleW_Split_ComboxItem_None", resourceCulture);
            }
        }
        
        public static string AddRuleW_Split_RadioButton_ByPage {
            get {
                return ResourceManager.GetString("AddRuleW_Split_RadioButton_ByPage", resourceCulture);
            }
        }
        
        public static string AddRuleW_Split_RadioButton_ToSpecifiedProfile {
            get {
                return ResourceManager.GetString("AddRuleW_Split_RadioButton_ToSpecifiedProfile", resourceCulture);
            }
        }
        
        public static string AddRuleW_Split_TextBlock_DeleteComment {
            get {
                return ResourceManager.GetString("AddRuleW_Split_TextBlock_DeleteComment", resourceCulture);
            }
        }
        
        public static string AddRuleW_Split_TextBlock_Page {
            get {
                return ResourceManager.GetString("AddRuleW_Split_TextBlock_Page", resourceCulture);
            }
        }
        
        public static string AddRuleW_Split_Title {
            get {
                return ResourceManager.GetString("AddRuleW_Split_Title", resourceCulture);
            }
        }
        
        public static string AddRuleW_TextBlock_NotUse {
            get {
                return ResourceManager.GetString("AddRuleW_TextBlock_NotUse", resourceCulture);
            }
        }
        
        public static string AppendMode_ComBoxItem_Bottom {
            get {
                return ResourceManager.GetString("AppendMode_ComBoxItem_Bottom", resourceCulture);
            }
        }
        
        public static string AppendMode_ComBoxItem_Top {
            get {
                return ResourceManager.GetString("AppendMode_ComBoxItem_Top", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_BackUp_Button_BackUp {
            get {
                return ResourceManager.GetString("ApplicationSetting_BackUp_Button_BackUp", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_BackUp_Button_ImPort {
            get {
                return ResourceManager.GetString("ApplicationSetting_BackUp_Button_ImPort", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_BackUp_TabItemTitle {
            get {
                return ResourceManager.GetString("ApplicationSetting_BackUp_TabItemTitle", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_BackUp_TextBlock_Ability {
            get {
                return ResourceManager.GetString("ApplicationSetting_BackUp_TextBlock_Ability", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Infomation_Button_Change {
            get {
                return ResourceManager.GetString("ApplicationSetting_Infomation_Button_Change", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Infomation_Button_Check {
            get {
                return ResourceManager.GetString("ApplicationSetting_Infomation_Button_Check", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Infomation_Button_Open {
            get {
                return ResourceManager.GetString("ApplicationSetting_Infomation_Button_Open", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Infomation_Button_Version {
            get {
                return ResourceManager.GetString("ApplicationSetting_Infomation_Button_Version", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Infomation_TextBlock_About {
            get {
                return ResourceManager.GetString("ApplicationSetting_Infomation_TextBlock_About", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Infomation_TextBlock_Log {
            get {
                return ResourceManager.GetString("ApplicationSetting_Infomation_TextBlock_Log", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Information_TabItemTitle {
            get {
                return ResourceManager.GetString("ApplicationSetting_Information_TabItemTitle", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Process_RadioButton_LargestExistingNumPlus {
            get {
                return ResourceManager.GetString("ApplicationSetting_Process_RadioButton_LargestExistingNumPlus", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Process_RadioButton_OutputBarcode {
            get {
                return ResourceManager.GetString("ApplicationSetting_Process_RadioButton_OutputBarcode", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Process_RadioButton_SmallestAvailableNum {
            get {
                return ResourceManager.GetString("ApplicationSetting_Process_RadioButton_SmallestAvailableNum", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Process_TabItemTitle {
            get {
                return ResourceManager.GetString("ApplicationSetting_Process_TabItemTitle", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Process_TextBlock_CounterRule {
            get {
                return ResourceManager.GetString("ApplicationSetting_Process_TextBlock_CounterRule", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Process_TextBlock_LargestExistingNumPlus_Ex {
            get {
                return ResourceManager.GetString("ApplicationSetting_Process_TextBlock_LargestExistingNumPlus_Ex", resourceCulture);
            }
        }
        
        public static string ApplicationSetting_Process_TextBlock_SmallestAvailableNum_Ex {
            get {
                return ResourceManager.GetString("ApplicationSetting_Process_TextBlock_SmallestAvailableNum_Ex", resourceCulture);
            }
        }
        
        public static string AreaDefineW_Button_Browse {
            get {
                return ResourceManager.GetString("AreaDefineW_Button_Browse", resourceCulture);
            }
        }
        
        public static string AreaDefineW_Button_Reset {
            get {
                return ResourceManager.GetString("AreaDefineW_Button_Reset", resourceCulture);
            }
        }
        
        public static string AreaDefineW_CheckBox_SaveImage {
            get {
                return ResourceManager.GetString("AreaDefineW_CheckBox_SaveImage", resourceCulture);
            }
        }
        
        public static string AreaDefineW_HeadTitle {
            get {
                return ResourceManager.GetString("AreaDefineW_HeadTitle", resourceCulture);
            }
        }
        
        public static string AreaDefineW_TextBlock_ClickText {
            get {
                return ResourceManager.GetString("AreaDefineW_TextBlock_ClickText", resourceCulture);
            }
        }
        
        public static string AreaDefineW_TextBlock_Comment {
            get {
                return ResourceManager.GetString("AreaDefineW_TextBlock_Comment", resourceCulture);
            }
        }
        
        public static string AreaDefineW_TextBlock_SelectScanned {
            get {
                return ResourceManager.GetString("AreaDefineW_TextBlock_SelectScanned", resourceCulture);
            }
        }
        
        public static string Barcode_CODABAR {
            get {
                return ResourceManager.GetString("Barcode_CODABAR", resourceCulture);
            }
        }
        
        public static string Barcode_CODE128 {
            get {
                return ResourceManager.GetString("Barcode_CODE128", resourceCulture);
            }
        }
        
        public static string Barcode_CODE39 {
            get {
                return ResourceManager.GetString("Barcode_CODE39", resourceCulture);
            }
        }
        
        public static string Barcode_CODE93 {
            get {
                return ResourceManager.GetString("Barcode_CODE93", resourceCulture);
            }
        }
        
        public static string Barcode_Datamatrix {
            get {
                return ResourceManager.GetString("Barcode_Datamatrix", resourceCulture);
            }
        }
        
        public static string Barcode_EAN_13 {
            get {
                return ResourceManager.GetString("Barcode_EAN_13", resourceCulture);
            }
        }
        
        public static string Barcode_EAN_8 {
            get {
                return ResourceManager.GetString("Barcode_EAN_8", resourceCulture);
            }
        }
        
        public static string Barcode_GS1_128 {
            get {
                return ResourceManager.GetString("Barcode_GS1_128", resourceCulture);
            }
        }
        
        public static string Barcode_ITF {
            get {
                return ResourceManager.GetString("Barcode_ITF", resourceCulture);
            }
        }
        
        public static string Barcode_PDF417 {
            get {
                return ResourceManager.GetString("Barcode_PDF417", resourceCulture);
            }
        }
        
        public static string Barcode_QR {
            get {
                return ResourceManager.GetString("Barcode_QR", resourceCulture);
            }
        }
        
        public static string Barcode_UPC_A {
            get {
                return ResourceManager.GetString("Barcode_UPC_A", resourceCulture);
            }
        }
        
        public static string Barcode_UPC_E {
            get {
                return ResourceManager.GetString("Barcode_UPC_E", resourceCulture);
            }
        }
        
        public static string BarCodeInfoW_CheckBox_CheckFromTheFirst {
            get {
                return ResourceManager.GetString("BarCodeInfoW_CheckBox_CheckFromTheFirst", resourceCulture);
            }
        }
        
        public static string BarCodeInfoW_CheckBox_CheckWord {
            get {
                return ResourceManager.GetString("BarCodeInfoW_CheckBox_CheckWord", resourceCulture);
            }
        }
        
        public static string BarCodeInfoW_RadioButton_SpecifyFromLeft {
            get {
                return ResourceManager.GetString("BarCodeInfoW_RadioButton_SpecifyFromLeft", resourceCulture);
            }
        }
        
        public static string BarCodeInfoW_RadioButton_SpecifyFromRight {
            get {
                return ResourceManager.GetString("BarCodeInfoW_RadioButton_SpecifyFromRight", resourceCulture);
            }
        }
        
        public static string BarCodeInfoW_TextBlock_NumberLetters {
            get {
                return ResourceManager.GetString("BarCodeInfoW_TextBlock_NumberLetters", resourceCulture);
            }
        }
        
        public static string BarCodeInfoW_TextBlock_StartFromSecondAsFirst {
            get {
                return ResourceManager.GetString("BarCodeInfoW_TextBlock_StartFromSecondAsFirst", resourceCulture);
            }
        }
        
        public static string BarCodeInfoW_TextBlokc_StartPoint {
            get {
                return ResourceManager.GetString("BarCodeInfoW_TextBlokc_StartPoint", resourceCulture);
            }
        }
        
        public static string Button_Browse {
            get {
                return ResourceManager.GetString("Button_Browse", resourceCulture);
            }
        }
        
        public static string Button_Cancel {
            get {
                return ResourceManager.GetString("Button_Cancel", resourceCulture);
            }
        }
        
        public static string Button_Close {
            get {
                return ResourceManager.GetString("Button_Close", resourceCulture);
            }
        }
        
        public static string Button_Input {
            get {
                return ResourceManager.GetString("Button_Input", resourceCulture);
            }
        }
        
        public static string Button_OK {
            get {
                return ResourceManager.GetString("Button_OK", resourceCulture);
            }
        }
        
        public static string ButtonIcon_ToolTip_Add {
            get {
                return ResourceManager.GetString("ButtonIcon_ToolTip_Add", resourceCulture);
            }
        }
        
        public static string ButtonIcon_ToolTip_Delete {
            get {
                return ResourceManager.GetString("ButtonIcon_ToolTip_Delete", resourceCulture);
            }
        }
        
        public static string ButtonIcon_ToolTip_Down {
            get {
                return ResourceManager.GetString("ButtonIcon_ToolTip_Down", resourceCulture);
            }
        }
        
        public static string ButtonIcon_ToolTip_Edit {
            get {
                return ResourceManager.GetString("ButtonIcon_ToolTip_Edit", resourceCulture);
            }
        }
        
        public static string ButtonIcon_ToolTip_Up {
            get {
                return ResourceManager.GetString("ButtonIcon_ToolTip_Up", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_Button_SearchArea {
            get {
                return ResourceManager.GetString("EditBarCodeW_Button_SearchArea", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_CheckBox_AddCheckDigit {
            get {
                return ResourceManager.GetString("EditBarCodeW_CheckBox_AddCheckDigit", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_CheckBox_SettingInfomation {
            get {
                return ResourceManager.GetString("EditBarCodeW_CheckBox_SettingInfomation", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_ComBoxItem_Included {
            get {
                return ResourceManager.GetString("EditBarCodeW_ComBoxItem_Included", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_GridColumn_BarCodeType {
            get {
                return ResourceManager.GetString("EditBarCodeW_GridColumn_BarCodeType", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_GridColumn_CheckDigit {
            get {
                return ResourceManager.GetString("EditBarCodeW_GridColumn_CheckDigit", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_GridColumn_Extended {
            get {
                return ResourceManager.GetString("EditBarCodeW_GridColumn_Extended", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_GridColumnItem_ASCII {
            get {
                return ResourceManager.GetString("EditBarCodeW_GridColumnItem_ASCII", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_GridColumnItem_Include {
            get {
                return ResourceManager.GetString("EditBarCodeW_GridColumnItem_Include", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_HeadTitle {
            get {
                return ResourceManager.GetString("EditBarCodeW_HeadTitle", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_TextBlock_BarCodeName {
            get {
                return ResourceManager.GetString("EditBarCodeW_TextBlock_BarCodeName", resourceCulture);
            }
        }
        
        public static string EditBarCodeW_TextBlock_NoArea {
            get {
                return ResourceManager.GetString("EditBarCodeW_TextBlock_NoArea", resourceCulture);
            }
        }
        
        public static string InfoW_license_Message {
            get {
                return ResourceManager.GetString("InfoW_license_Message", resourceCulture);
            }
        }
        
        public static string InfoW_Title {
            get {
                return ResourceManager.GetString("InfoW_Title", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_Day {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_Day", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_FileName {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_FileName", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_Hour {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_Hour", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_InfoAll {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_InfoAll", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_InfoPart {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_InfoPart", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_Minute {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_Minute", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_Month {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_Month", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_Second {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_Second", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_Time {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_Time", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_Year {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_Year", resourceCulture);
            }
        }
        
        public static string Macro_ComBoxItem_YearMonthDay {
            get {
                return ResourceManager.GetString("Macro_ComBoxItem_YearMonthDay", resourceCulture);
            }
        }
        
        public static string Macrto_ComBoxItem_Counter {
            get {
                return ResourceManager.GetString("Macrto_ComBoxItem_Counter", resourceCulture);
            }
        }
        
        public static string MainW_Button_AddFolder {
            get {
                return ResourceManager.GetString("MainW_Button_AddFolder", resourceCulture);
            }
        }
        
        public static string MainW_Button_ApplicationSetting {
            get {
                return ResourceManager.GetString("MainW_Button_ApplicationSetting", resourceCulture);
            }
        }
        
        public static string MainW_General_Post_File_Remove {
            get {
                return ResourceManager.GetString("MainW_General_Post_File_Remove", resourceCulture);
            }
        }
        
        public static string MainW_HeadTitle {
            get {
                return ResourceManager.GetString("MainW_HeadTitle", resourceCulture);
            }
        }
        
        public static string MainW_TextBlock_TargetFolder {
            get {
                return ResourceManager.GetString("MainW_TextBlock_TargetFolder", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Button_Apply {
            get {
                return ResourceManager.GetString("MainWGeneral_Button_Apply", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Button_StartMonitoring {
            get {
                return ResourceManager.GetString("MainWGeneral_Button_StartMonitoring", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Button_StopMonitoring {
            get {
                return ResourceManager.GetString("MainWGeneral_Button_StopMonitoring", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_ComBoxItem_PDF {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_ComBoxItem_PDF", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_ComBoxItem_PDFA {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_ComBoxItem_PDFA", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_ComBoxItem_TIFF {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_ComBoxItem_TIFF", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_RadioButton_Change {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_RadioButton_Change", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_RadioButton_FileRemove {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_RadioButton_FileRemove", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_RadioButton_Same {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_RadioButton_Same", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_RadionButton_FileMove {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_RadionButton_FileMove", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_RatioButton_FileKeep {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_RatioButton_FileKeep", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_TabItemTitle {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_TabItemTitle", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_TextBlock_ErrorProcess {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_TextBlock_ErrorProcess", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_TextBlock_FileFormat {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_TextBlock_FileFormat", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_TextBlock_FileName {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_TextBlock_FileName", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_TextBlock_Folder {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_TextBlock_Folder", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_TextBlock_PostFile {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_TextBlock_PostFile", resourceCulture);
            }
        }
        
        public static string MainWGeneral_CommonSetting_TextBlock_WorkFlow {
            get {
                return ResourceManager.GetString("MainWGeneral_CommonSetting_TextBlock_WorkFlow", resourceCulture);
            }
        }
        
        public static string MainwGeneral_Process__Button_Disable {
            get {
                return ResourceManager.GetString("MainwGeneral_Process__Button_Disable", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Process_Button_AddRule {
            get {
                return ResourceManager.GetString("MainWGeneral_Process_Button_AddRule", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Process_Button_Enable {
            get {
                return ResourceManager.GetString("MainWGeneral_Process_Button_Enable", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Process_Label_RuleCarried {
            get {
                return ResourceManager.GetString("MainWGeneral_Process_Label_RuleCarried", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Process_TabItemTitle {
            get {
                return ResourceManager.GetString("MainWGeneral_Process_TabItemTitle", resourceCulture);
            }
        }
        
        public static string MainwGeneral_Process_TextBlock_FileProcess {
            get {
                return ResourceManager.GetString("MainwGeneral_Process_TextBlock_FileProcess", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Process_TextBlock_NotChangeTitle {
            get {
                return ResourceManager.GetString("MainWGeneral_Process_TextBlock_NotChangeTitle", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Process_TextBlock_NotMoveTitle {
            get {
                return ResourceManager.GetString("MainWGeneral_Process_TextBlock_NotMoveTitle", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Process_TextBlock_NotSprarationTitle {
            get {
                return ResourceManager.GetString("MainWGeneral_Process_TextBlock_NotSprarationTitle", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Process_TextBlock_SpecialSprarationTitle {
            get {
                return ResourceManager.GetString("MainWGeneral_Process_TextBlock_SpecialSprarationTitle", resourceCulture);
            }
        }
        
        public static string MainWGeneral_Process_TextBlock_SprarationTitle {
            get {
                return ResourceManager.GetString("MainWGeneral_Process_TextBlock_SprarationTitle", resourceCulture);
            }
        }
        
        public static string MainWGeneral_TextBlock_HotFolder {
            get {
                return ResourceManager.GetString("MainWGeneral_TextBlock_HotFolder", resourceCulture);
            }
        }
        
        public static string MessageBox_MainWGeneral_Warning_DeleteHot {
            get {
                return ResourceManager.GetString("MessageBox_MainWGeneral_Warning_DeleteHot", resourceCulture);
            }
        }
        
        public static string MetadataW_HeadTitle {
            get {
                return ResourceManager.GetString("MetadataW_HeadTitle", resourceCulture);
            }
        }
        
        public static string MetadataW_TextBlock_Attrubute {
            get {
                return ResourceManager.GetString("MetadataW_TextBlock_Attrubute", resourceCulture);
            }
        }
        
        public static string MetadataW_TextBlock_AttrubuteEx {
            get {
                return ResourceManager.GetString("MetadataW_TextBlock_AttrubuteEx", resourceCulture);
            }
        }
        
        public static string MetadataW_TextBlock_AttrubuteValueEx {
            get {
                return ResourceManager.GetString("MetadataW_TextBlock_AttrubuteValueEx", resourceCulture);
            }
        }
        
        public static string MetadataW_TextBlock_FileName {
            get {
                return ResourceManager.GetString("MetadataW_TextBlock_FileName", resourceCulture);
            }
        }
        
        public static string MetadataW_TextBlock_Info {
            get {
                return ResourceManager.GetString("MetadataW_TextBlock_Info", resourceCulture);
            }
        }
        
        public static string MetadataW_TextBlock_Tag {
            get {
                return ResourceManager.GetString("MetadataW_TextBlock_Tag", resourceCulture);
            }
        }
        
        public static string MetadataW_TextBlock_TagContent {
            get {
                return ResourceManager.GetString("MetadataW_TextBlock_TagContent", resourceCulture);
            }
        }
        
        public static string MetadataW_TextBlock_TagContentEx {
            get {
                return ResourceManager.GetString("MetadataW_TextBlock_TagContentEx", resourceCulture);
            }
        }
        
        public static string MetadataW_TextBlock_TagEx {
            get {
                return ResourceManager.GetString("MetadataW_TextBlock_TagEx", resourceCulture);
            }
        }
        
        public static string MsgBox_AddRuleW_InValidSetting {
            get {
                return ResourceManager.GetString("MsgBox_AddRuleW_InValidSetting", resourceCulture);
            }
        }
        
        public static string MsgBox_AddRuleW_MakeSure {
            get {
                return ResourceManager.GetString("MsgBox_AddRuleW_MakeSure", resourceCulture);
            }
        }
        
        public static string MsgBox_AddRuleW_NotSetting {
            get {
                return ResourceManager.GetString("MsgBox_AddRuleW_NotSetting", resourceCulture);
            }
        }
        
        public static string MsgBox_AddRuleW_Warning_NotFileName {
            get {
                return ResourceManager.GetString("MsgBox_AddRuleW_Warning_NotFileName", resourceCulture);
            }
        }
        
        public static string MsgBox_AddRuleW_Warning_ProcessDelete {
            get {
                return ResourceManager.GetString("MsgBox_AddRuleW_Warning_ProcessDelete", resourceCulture);
            }
        }
        
        public static string MsgBox_AddRuleW_Warning_Same {
            get {
                return ResourceManager.GetString("MsgBox_AddRuleW_Warning_Same", resourceCulture);
            }
        }
        
        public static string MsgBox_AlreadyRunning_Text {
            get {
                return ResourceManager.GetString("MsgBox_AlreadyRunning_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_AppCancel_Text {
            get {
                return ResourceManager.GetString("MsgBox_AppCancel_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_AttrbuteNull_Text {
            get {
                return ResourceManager.GetString("MsgBox_AttrbuteNull_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_Button_Confirm {
            get {
                return ResourceManager.GetString("MsgBox_Button_Confirm", resourceCulture);
            }
        }
        
        public static string MsgBox_Button_NotSave {
            get {
                return ResourceManager.GetString("MsgBox_Button_NotSave", resourceCulture);
            }
        }
        
        public static string MsgBox_Button_Save {
            get {
                return ResourceManager.GetString("MsgBox_Button_Save", resourceCulture);
            }
        }
        
        public static string MsgBox_CheckingUpdateServer_Text01 {
            get {
                return ResourceManager.GetString("MsgBox_CheckingUpdateServer_Text01", resourceCulture);
            }
        }
        
        public static string MsgBox_ConnectionError_Text01 {
            get {
                return ResourceManager.GetString("MsgBox_ConnectionError_Text01", resourceCulture);
            }
        }
        
        public static string MsgBox_ConnectionError_Text02 {
            get {
                return ResourceManager.GetString("MsgBox_ConnectionError_Text02", resourceCulture);
            }
        }
        
        public static string MsgBox_DefaultOutputFolder_Text {
            get {
                return ResourceManager.GetString("MsgBox_DefaultOutputFolder_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_DeleteSure_Text {
            get {
                return ResourceManager.GetString("MsgBox_DeleteSure_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_Downloading_Text01 {
            get {
                return ResourceManager.GetString("MsgBox_Downloading_Text01", resourceCulture);
            }
        }
        
        public static string MsgBox_EditBarCodeW_Warning_BarCodeNotRegistered {
            get {
                return ResourceManager.GetString("MsgBox_EditBarCodeW_Warning_BarCodeNotRegistered", resourceCulture);
            }
        }
        
        public static string MsgBox_EditBarCodeW_Warning_SameName {
            get {
                return ResourceManager.GetString("MsgBox_EditBarCodeW_Warning_SameName", resourceCulture);
            }
        }
        
        public static string MsgBox_ExportFile_Text {
            get {
                return ResourceManager.GetString("MsgBox_ExportFile_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_ExportSeting_Err_Text {
            get {
                return ResourceManager.GetString("MsgBox_ExportSeting_Err_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_ExportSeting_Success_Text {
            get {
                return ResourceManager.GetString("MsgBox_ExportSeting_Success_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_ExportSetting_Title {
            get {
                return ResourceManager.GetString("MsgBox_ExportSetting_Title", resourceCulture);
            }
        }
        
        public static string MsgBox_ImportFile_Text {
            get {
                return ResourceManager.GetString("MsgBox_ImportFile_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_ImportFileErr_Text {
            get {
                return ResourceManager.GetString("MsgBox_ImportFileErr_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_ImportSetting_Title {
            get {
                return ResourceManager.GetString("MsgBox_ImportSetting_Title", resourceCulture);
            }
        }
        
        public static string MsgBox_InvalidCharactor_Text {
            get {
                return ResourceManager.GetString("MsgBox_InvalidCharactor_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_InvalidDestinationFilenameLength_Text {
            get {
                return ResourceManager.GetString("MsgBox_InvalidDestinationFilenameLength_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_InvalidDestinationPathLength_Text {
            get {
                return ResourceManager.GetString("MsgBox_InvalidDestinationPathLength_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_InvalidFileText {
            get {
                return ResourceManager.GetString("MsgBox_InvalidFileText", resourceCulture);
            }
        }
        
        public static string MsgBox_InvalidFolderText {
            get {
                return ResourceManager.GetString("MsgBox_InvalidFolderText", resourceCulture);
            }
        }
        
        public static string MsgBox_InvalidMacroUsage_Text {
            get {
                return ResourceManager.GetString("MsgBox_InvalidMacroUsage_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_NewVersionAvailable_Text01 {
            get {
                return ResourceManager.GetString("MsgBox_NewVersionAvailable_Text01", resourceCulture);
            }
        }
        
        public static string MsgBox_NewVersionAvailable_Text02 {
            get {
                return ResourceManager.GetString("MsgBox_NewVersionAvailable_Text02", resourceCulture);
            }
        }
        
        public static string MsgBox_NotificationLatest_Text01 {
            get {
                return ResourceManager.GetString("MsgBox_NotificationLatest_Text01", resourceCulture);
            }
        }
        
        public static string MsgBox_NotificationLatest_Text02 {
            get {
                return ResourceManager.GetString("MsgBox_NotificationLatest_Text02", resourceCulture);
            }
        }
        
        public static string MsgBox_OverlupFolder_Text {
            get {
                return ResourceManager.GetString("MsgBox_OverlupFolder_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_ProfileChange_Info_DefaultPath {
            get {
                return ResourceManager.GetString("MsgBox_ProfileChange_Info_DefaultPath", resourceCulture);
            }
        }
        
        public static string MsgBox_ProfileChange_Info_PostProcMove {
            get {
                return ResourceManager.GetString("MsgBox_ProfileChange_Info_PostProcMove", resourceCulture);
            }
        }
        
        public static string MsgBox_ProfileChange_Info_TargetPath {
            get {
                return ResourceManager.GetString("MsgBox_ProfileChange_Info_TargetPath", resourceCulture);
            }
        }
        
        public static string MsgBox_ProfileChange_Txt1 {
            get {
                return ResourceManager.GetString("MsgBox_ProfileChange_Txt1", resourceCulture);
            }
        }
        
        public static string MsgBox_ProfileChange_Txt2 {
            get {
                return ResourceManager.GetString("MsgBox_ProfileChange_Txt2", resourceCulture);
            }
        }
        
        public static string MsgBox_RemoveFolder_Caption {
            get {
                return ResourceManager.GetString("MsgBox_RemoveFolder_Caption", resourceCulture);
            }
        }
        
        public static string MsgBox_RemoveFolder_Text01 {
            get {
                return ResourceManager.GetString("MsgBox_RemoveFolder_Text01", resourceCulture);
            }
        }
        
        public static string MsgBox_RemoveProfile_Caption {
            get {
                return ResourceManager.GetString("MsgBox_RemoveProfile_Caption", resourceCulture);
            }
        }
        
        public static string MsgBox_SaveSetting_UnableWrite_Text {
            get {
                return ResourceManager.GetString("MsgBox_SaveSetting_UnableWrite_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_TagNull_Text {
            get {
                return ResourceManager.GetString("MsgBox_TagNull_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_UnsupportedFile_Text {
            get {
                return ResourceManager.GetString("MsgBox_UnsupportedFile_Text", resourceCulture);
            }
        }
        
        public static string MsgBox_Warning_TextBlock_InvalidStart {
            get {
                return ResourceManager.GetString("MsgBox_Warning_TextBlock_InvalidStart", resourceCulture);
            }
        }
        
        public static string MsgBox_Warning_TextBlock_InvalidWordCount {
            get {
                return ResourceManager.GetString("MsgBox_Warning_TextBlock_InvalidWordCount", resourceCulture);
            }
        }
        
        public static string MsgBox_Warning_TextBlock_UnSaveChanged {
            get {
                return ResourceManager.GetString("MsgBox_Warning_TextBlock_UnSaveChanged", resourceCulture);
            }
        }
        
        public static string MultiPageW_HeadTitle {
            get {
                return ResourceManager.GetString("MultiPageW_HeadTitle", resourceCulture);
            }
        }
        
        public static string MultiPageW_TextBlock_SelectPage {
            get {
                return ResourceManager.GetString("MultiPageW_TextBlock_SelectPage", resourceCulture);
            }
        }
        
        public static string ProfileW_Macro_Barcode {
            get {
                return ResourceManager.GetString("ProfileW_Macro_Barcode", resourceCulture);
            }
        }
        
        public static string ProfileW_Macro_InputFile {
            get {
                return ResourceManager.GetString("ProfileW_Macro_InputFile", resourceCulture);
            }
        }
        
        public static string ProfileW_MacroText_Barcode {
            get {
                return ResourceManager.GetString("ProfileW_MacroText_Barcode", resourceCulture);
            }
        }
        
        public static string ProfileW_Output_File_FileFormat {
            get {
                return ResourceManager.GetString("ProfileW_Output_File_FileFormat", resourceCulture);
            }
        }
        
        public static string ProfileW_Output_File_FileName_Sample {
            get {
                return ResourceManager.GetString("ProfileW_Output_File_FileName_Sample", resourceCulture);
            }
        }
        
        public static string TextBlock_BarCode {
            get {
                return ResourceManager.GetString("TextBlock_BarCode", resourceCulture);
            }
        }
        public static string AttributeValue {
            get {
                return ResourceManager.GetString("AttributeValue", resourceCulture);
            }
        }
        
        public static string Characters {
            get {
                return ResourceManager.GetString("Characters", resourceCulture);
            }
        }
        
        public static string Check {
            get {
                return ResourceManager.GetString("Check", resourceCulture);
            }
        }
        
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        public static string Range {
            get {
                return ResourceManager.GetString("Range", resourceCulture);
            }
        }
        
        public static string RuleParameter {
            get {
                return ResourceManager.GetString("RuleParameter", resourceCulture);
            }
        }
    }
}
