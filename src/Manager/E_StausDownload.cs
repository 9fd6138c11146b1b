/*
 * Download stages, from nothing started through the ini file, downloading and map loading to good
 * or failed completion.
 */
using UnityEngine;

namespace Manager{
    /// <summary>
    /// trạng thái tải
    /// </summary>
	internal enum E_StausDownload{
		nop = 0,
		CantFindFileIni,
		DOWNLADING,
		CantDownloading,
		LOADING_MAP,
		All_DONE_GOOD,
		ALL_DONE_ERR
	}
}
