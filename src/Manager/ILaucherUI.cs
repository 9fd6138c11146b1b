/*
 * Launcher screen: write-only properties set the button text, info text and button activity.
 * ShowPenelNewUpdate shows update text with an optional image URL and returns whether the panel
 * was shown.
 */
using UnityEngine;

namespace Manager{
    /// <summary>
    /// quản lý phần downloader UI
    /// </summary>
	public interface ILaucherUI {
		string setDataInButton {
			set;
		}
		string setDataInfo {
			set;
		}
		bool activeButton {
			set;
		}
		
		/// <summary>
		/// thông tin hiển thị đồng thời lấy dữ liệu hình ảnh nếu có 
		/// </summary>
		/// <returns><c>true</c>, if penel new update was shown, <c>false</c> otherwise.</returns>
		/// <param name="_textData">Text data.</param>
		/// <param name="_urlImage">URL image.</param>
		bool ShowPenelNewUpdate (string _textData = null, string _urlImage = null);
    }
}
