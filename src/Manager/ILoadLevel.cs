/*
 * Loads a scene by name, exposes its AsyncOperation, and raises eventStartLoadLevel with an int
 * when loading starts.
 */
using UnityEngine;

namespace Manager{
    /// <summary>
    /// quan li viec chuyen scene ( option >   pc / mapbasic / ignore dialog box)
    /// </summary>
	public interface ILoadLevel  {
        void LoadLevel (string _name);
		AsyncOperation Aysn {
			get;
			set ;
		}
		OneParamMethod<int> eventStartLoadLevel {
			get;set;
			
		}
	}
}
