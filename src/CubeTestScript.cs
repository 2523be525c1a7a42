using UnityEngine;

/// <summary>
/// Debug label over a board cell showing its row and column.
/// </summary>
public class CubeTestScript : MonoBehaviour {
	public void SetCoordinates(int row, int col){
		UILabel label = GetComponent(typeof(UILabel)) as UILabel;
		label.text = row + "," + col;
	}
}
