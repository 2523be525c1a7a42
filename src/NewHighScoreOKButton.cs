using UnityEngine;

public class NewHighScoreOKButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		UIInput input = transform.parent.FindChild("Input").GetComponent(typeof(UIInput)) as UIInput;
		// An empty name is saved as "HIGH SCORE".
		if(input.text.Equals(string.Empty)){
			GameView.GetInstance().NewScoreInputComplete("HIGH SCORE");
		}else{
			GameView.GetInstance().NewScoreInputComplete(input.text);
		}
	}
}
