using UnityEngine;

/// <summary>
/// The stage table, read from the stage sheet (StringStore_Google_Stages on TextDatas/StageNames
/// under the root object) at each use, so it follows the sheet once downloaded. Row i is mission i
/// and plays at stage level i; the stages are the rows whose Enable is "1".
/// </summary>
public class JAStruckMng {

	public struct StageInfo {
		public int m_nStageLevel;
	}

	public static readonly JAStruckMng I = new JAStruckMng();

	StringStore_Google_Stages Sheet () {
		return theOne.oneThis.transform.Find("TextDatas/StageNames").GetComponent<StringStore_Google_Stages>();
	}

	public int TotalStageCount {
		get {
			int count = 0;
			foreach (bool isOn in Sheet().isOn) {
				if (isOn) {
					count++;
				}
			}
			return count;
		}
	}

	public StageInfo[] m_pStageInfo {
		get {
			StageInfo[] infos = new StageInfo[Sheet().Scene.Length];
			for (int i = 0; i < infos.Length; i++) {
				infos[i].m_nStageLevel = i;
			}
			return infos;
		}
	}

	public string GetStageScene (int index) {
		return Sheet().Scene[index];
	}

	public string GetStageName (int index) {
		return Sheet().Title()[index];
	}

	public string GetStageDescription (int index) {
		return Sheet().Description()[index];
	}

	public string GetStagePreview (int index) {
		return Sheet().Preview[index];
	}
}
