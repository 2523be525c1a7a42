/*
 * Handles presses on a background board cell in Chui mode. The first press places the ChuiScript
 * marker at the cell's centre and stores the cell, and a second press on the same cell spends the
 * cost and asks GameEngine to destroy the wall there.
 */
using UnityEngine;

public class GameCubeBackground : MonoBehaviour {
	int _xCo;
	int _yCo;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnPress (bool press) {					
		// The row comes from y and the column from x; with tile size 60, position (150, 240) gives
		// row 4, column 2.
		_xCo = (int)(transform.localPosition.y / GameEngine.GetInstance().tileHeight);
		_yCo = (int)(transform.localPosition.x / GameEngine.GetInstance().tileWidth);

		// A plain wall without either Wall1 or Wall2 set ignores presses.
		if (StageManager.GetInstance ().BackgroundBlockWall (_xCo, _yCo) == true && StageManager.GetInstance ().BackgroundBlockWall1 (_xCo, _yCo) == false && StageManager.GetInstance ().BackgroundBlockWall2 (_xCo, _yCo) == false) {
			return;
		}
		
		if (GameEngine.GetInstance().ChuiMode) {
			if (press) {
				if (GameEngine.GetInstance().ChuiX == _xCo && GameEngine.GetInstance().ChuiY == _yCo) {
					DestroyByChui();
					GameEngine.GetInstance().ChuiMode = false;
				} else {
					ChuiScript.GetInstance().transform.localPosition = new Vector3(transform.localPosition.x + GameEngine.GetInstance().tileWidth/2    , transform.localPosition.y + GameEngine.GetInstance().tileHeight/2, -2);	
					GameEngine.GetInstance().ChuiX = _xCo;
					GameEngine.GetInstance().ChuiY = _yCo;
				}
			}
			return;
		}
	}
	
	void DestroyByChui() {
		UserManager.GetInstance ().UseCorns (UserManager.GetInstance().CHUI_COST_CORNS);
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_DESTROY,100,1);
		GameEngine.GetInstance().DestroyWallByChui(_xCo, _yCo);
	}
}
