/*
 * Checks the version before the main screen: it downloads version info and the ini file, updates
 * from a path, and loads the map.
 */
using UnityEngine;
using SimpleJSON;
using System.Net.NetworkInformation;

namespace Manager{
    /// <summary>
    /// kiểm tra version để chuyển sang màng hình chính
    /// </summary>
	internal interface ILaucher  {
		int versionNow {
			get ;
		}
		void DownloadNewVersionInfo ();
		void AUTO_START ();
		
		void DownloadFileIni ();
		void DownloadUpdate (string _path);
        void Loadmap();
       
    }
}
