/*
 * Made on first use by GetInstance, which reads the stage, coins, two time flags, high score and
 * name from the DataManager user record. Every setter and coin change rewrites all six fields
 * through Save. The record holds no field names, so the constructor and Save must read and write
 * the same types in the same order.
 */
using System.IO;

/// <summary>
/// The player's progress and coins, kept in one record through DataManager; every change saves.
/// </summary>
public class UserManager {
	public int CHUI_COST_CORNS = 300;
	public int TIMEPLUS_COST_CORNS = 120;
	public int HINT_COST_CORNS = 50;
	public int REFRESH_COST_CORNS = 300;
	public int CONTINUE_COST_CORNS = 500;

	private static UserManager _instance;

	private int _stage = 1;
	private int _corns = 1000;
	private bool _plus2Min = false;
	private bool _plus5Min = false;
	private int _highScore = 0;
	private string _userName = "Player";

	private UserManager(){
		byte[] data = DataManager.loadRecord(DataManager.USER_DATA);
		// An empty record is a new user: the defaults above stay.
		if(data.Length == 0){
			return;
		}
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		_stage = reader.ReadInt32();
		_corns = reader.ReadInt32();
		_plus2Min = reader.ReadBoolean();
		_plus5Min = reader.ReadBoolean();
		_highScore = reader.ReadInt32();
		// ReadString reads the length-prefixed string that BinaryWriter.Write(string) wrote in
		// Save.
		_userName = reader.ReadString();
	}

	public static UserManager GetInstance(){
		if(_instance == null){
			_instance = new UserManager();
		}
		return _instance;
	}

	private void Save(){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(_stage);
		writer.Write(_corns);
		writer.Write(_plus2Min);
		writer.Write(_plus5Min);
		writer.Write(_highScore);
		writer.Write(_userName);
		writer.Flush();
		DataManager.saveRecord(DataManager.USER_DATA, stream.ToArray());
	}

	/// <summary>
	/// The next stage to play, from 1.
	/// </summary>
	public int Stage{
		set{ _stage = value; Save();}
		get{ return _stage;}
	}

	public int Corns{
		get{ return _corns;}
	}

	public void AddCorns(int n){
		_corns += n;
		Save();
	}

	/// <summary>
	/// The balance is not checked here, so spending more than Corns makes it negative: 300 spent
	/// from 200 leaves -100.
	/// </summary>
	public void UseCorns(int n){
		_corns -= n;
		Save();
	}

	public bool Plus2Min{
		set{ _plus2Min = value; Save();}
		get{ return _plus2Min;}
	}

	public bool Plus5Min{
		set{ _plus5Min = value; Save();}
		get{ return _plus5Min;}
	}

	public int GetHighScore(){
		return _highScore;
	}

	public void SetNewHighScore(int n){
		// Stores the value given without comparing it to the current high score.
		_highScore = n;
		Save();
	}

	public string GetUserName(){
		return _userName;
	}

	public void SetUserName(string s){
		_userName = s;
		Save();
	}
}
