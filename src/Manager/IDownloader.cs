/*
 * Downloads one path described by a Hashtable and passes the status, the options and the WWW to a
 * callback. The DownloadStatus values below describe that result, from not started through
 * downloading to OK, interrupted or error.
 */
using UnityEngine;
using System.Collections;
namespace Manager{
    /// <summary>
    /// quản lý việc load dữ liệu từ WWWW.LOAD
    /// </summary>
    /// <remarks>các component này chỉ làm việc với 1 đường dẫn, vì vậy các class mà có liên quan tới nó có 1 hoặc 2 
    /// level thì chỉ nên Add 1 vào  gameObject mong muốn. sẽ ko Add nhiều</remarks>
	public interface IDownloader {
        //opition là đường dẫn mà hastable thể hiện

        void Download(Hashtable opition,TriParamMethod<DownloadStatus,Hashtable,WWW> callback = null);
	}

    /// <summary>
    /// kiểu tải
    /// </summary>
	public enum DownloadStatus{
		NULL,
		DOWNLOADING,
		OK,
		INTERUPT,
		ERR
	}

}
