/*
 * The XmlRoot attribute makes XmlSerializer read and write this list under BarcodeAppSettingInfo.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BellaLin.Models.V1
{
	[XmlRoot(ElementName = "BarcodeAppSettingInfo")]
	public class AppSetting
	{
		public List<FolderSetting> FolderSettings = new List<FolderSetting>();
	}
}
