/*
 * Awake lays the AI choice items out in one horizontal row, 120 units apart and centred, and
 * registers a snap point for each in TCGame's AISnapPoint list. Default items always come first;
 * story items follow only in the TCMenu scene, each one activated by its own TAGManagerController
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TCAIOptionSetup : MonoBehaviour {
    [SerializeField]
    public TCScrollRectSnap _ScrollRectSnap;
    [SerializeField]
    public RectTransform _ScrollRectTransform;
    [SerializeField]
    public List<GameObject> _AIDefault;
    [SerializeField]
    public List<GameObject> _AIStory;

	private float _Width;

	protected void Awake() {
		List<GameObject> AIStoryList = new List<GameObject>();
		if(SceneManager.GetActiveScene().name.Equals("TCMenu")){
			TAGManagerController tag = TAGManagerController.GetInstance();

			if(tag != null) {
				if(tag.GetAIJODEnable()) {
					_AIStory[0].SetActive(true);
					// Each enabled story item adds 120 to the row width and joins the list in this
					// fixed order.
					_Width += 120;
					AIStoryList.Add(_AIStory[0]);
				}

				if(tag.GetAIJEABEnable()) {
					_AIStory[1].SetActive(true);
					_Width += 120;
					AIStoryList.Add(_AIStory[1]);
				}

				if(tag.GetAITOEYEnable()) {
					_AIStory[2].SetActive(true);
					_Width += 120;
					AIStoryList.Add(_AIStory[2]);
				}

				if(tag.GetAIJAADRAMAEnable()) {
					_AIStory[3].SetActive(true);
					_Width += 120;
					AIStoryList.Add(_AIStory[3]);
				}
			}

		}

		_ScrollRectSnap._Screens = AIStoryList.Count + _AIDefault.Count;
		// The centres of n items span (n-1)*120. Example: 3 defaults plus 1 story gives _Width
		// 120+240=360, content width 850, and x positions -180, -60, 60, 180.
		_Width += (_AIDefault.Count - 1) * 120;  
		_ScrollRectTransform.sizeDelta = new Vector2 (490 + _Width, _ScrollRectTransform.sizeDelta.y);

		float i = -(_Width / 2);
		int index = 0;

		// Snap positions are normalised from 0 to 1. With 4 screens temp is 1/3, so the items snap
		// at 0, 0.333, 0.667 and 1.
		float temp = (float)1 / ((float)_ScrollRectSnap._Screens - (float)1);


		for (int j = 0; j < _AIDefault.Count; j++) {
			Vector2 position = _AIDefault [j].GetComponent<RectTransform> ().anchoredPosition;
			position = new Vector2 (i, position.y);
			_AIDefault [j].GetComponent<RectTransform> ().anchoredPosition = position;
			_AIDefault[j].GetComponent<TCScrollAI>()._Idx = index;

			TCGame.AISnapData data = new TCGame.AISnapData(index, _AIDefault[j].GetComponent<TCScrollAI>()._AIID, (float)index * temp);
			TCGame.GetInstance().AISnapPoint.Add (data);

			i += 120f;
			index++;
		}

		// The story items continue the same x and index sequence after the last default item.
		if(SceneManager.GetActiveScene().name.Equals("TCMenu")){
			for (int j = 0; j < AIStoryList.Count; j++) {
				Vector2 position = AIStoryList [j].GetComponent<RectTransform> ().anchoredPosition;
				position = new Vector2 (i, position.y);
				AIStoryList [j].GetComponent<RectTransform> ().anchoredPosition = position;
				AIStoryList[j].GetComponent<TCScrollAI>()._Idx = index;

				TCGame.AISnapData data = new TCGame.AISnapData(index, AIStoryList[j].GetComponent<TCScrollAI>()._AIID, (float)index * temp);
				TCGame.GetInstance().AISnapPoint.Add (data);

				i += 120f;
				index++;
			}
		}

	}
}
