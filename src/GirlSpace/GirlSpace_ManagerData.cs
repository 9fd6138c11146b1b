/*
 * Loads the waifu list from a Resources text asset into a static DataJSON when an instance is
 * constructed, then sets dataOK. Gold is kept as text under "gold" in the main save; reading it
 * parses a float, and writing it stores the text and raises eventGoldChange.
 */
using UnityEngine;
using Manager;

namespace GirlSpace
{
	public class GirlSpace_ManagerData
	{
		public static IDataJSON dataListWaifu;
		public static bool dataOK;
		public static event OneParamMethod<float> eventGoldChange;

		public GirlSpace_ManagerData()
		{
			dataListWaifu = new DataJSON();
			dataListWaifu.Init(null);
			dataListWaifu.LoadFroomTextAsset(Resources.Load<TextAsset>(PathGame.PATH_LIST_WAIFU_RESOURCES).text);
			dataOK = true;
		}

		public static float gold
		{
			get
			{
				float value = 0;
				// A missing or unparsable value reads as 0.
				float.TryParse(DataJSON.mainSave.GetValue("gold", "0"), out value);
				return value;
			}
			set
			{
				DataJSON.mainSave.SetValue("gold", value.ToString());
				if (eventGoldChange != null)
					eventGoldChange(value);
			}
		}
	}
}
