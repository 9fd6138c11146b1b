/*
 * Handlers for a failed ini file, a failed single asset or some failed files, plus a check whether
 * play can start.
 */
using UnityEngine;

namespace Manager {
	/// <summary>
	/// personal interface
	/// </summary>
	internal interface IExceptionErrDownload {
		void cantDownLoadFileIni ();
		void CantDownload_Single_FileAsset ();
		void DownloadFailSomeFile ();
		bool CheckCanPlay ();
	}
}
