using UnityEngine;

/// <summary>
/// Block kinds of the board for the stage in play, read from Resources/stages.txt: per stage a
/// target line, then one line per row from the top row down, one character per block (BLOCK_CHARS):
/// '.' blank, ':' double blank, 'g' gold, 'h' half gold, '#' wall (not part of the board),
/// 's' stone, 'S' double stone, 'c' chain, 'd' double chain, 't' triple chain.
/// Row 0 is the bottom row, as GameEngine places it.
/// </summary>
public class StageManager {
	const int BLOCK_BLANK = 0;
	const int BLOCK_BLANK_W = 1;
	const int BLOCK_GOLD = 2;
	const int BLOCK_GOLD_H = 3;
	const int BLOCK_WALL = 4;
	const int BLOCK_WALL1 = 5;
	const int BLOCK_WALL2 = 6;
	const int BLOCK_CHAIN = 7;
	const int BLOCK_DCHAIN = 8;
	const int BLOCK_TCHAIN = 9;
	// One character per kind, at the kind's index.
	const string BLOCK_CHARS = ".:gh#sScdt";
	const string RECORD_FIRST60 = "FIRST60_STAGES_COMPLETE";

	private static StageManager _instance;

	private int[,] _blocks;
	private int _currentStage;
	private int _wallBlockNum;

	public static StageManager GetInstance(){
		if(_instance == null){
			_instance = new StageManager();
		}
		return _instance;
	}

	public int CurrentStage{
		get{ return _currentStage;}
	}
	public int WallBlockNum{
		get{ return _wallBlockNum;}
	}

	public void ReInitStageData(int stage){
		int row = GameEngine.GetInstance().row;
		int colum = GameEngine.GetInstance().colum;
		TextAsset asset = Resources.Load("stages") as TextAsset;
		string[] lines = asset.text.Split(new char[]{' ', '\t', '\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		int index = (stage - 1) * (row + 1);

		_currentStage = stage;
		GameView.GetInstance().Target = int.Parse(lines[index]);
		_blocks = new int[row, colum];
		_wallBlockNum = 0;
		for(int i = 0; i < row; i++){
			for(int j = 0; j < colum; j++){
				_blocks[i, j] = BLOCK_CHARS.IndexOf(lines[index + row - i][j]);
				if(BackgroundBlockWall(i, j)){
					_wallBlockNum++;
				}
			}
		}
	}

	public void GotoStage(int stage){
		_currentStage = stage;
	}

	public void GotoNextStage(){
		_currentStage++;
		UserManager.GetInstance().Stage = _currentStage;
	}

	public void First60StagesComplete(){
		PlayerPrefs.SetInt(RECORD_FIRST60, 1);
		PlayerPrefs.Save();
	}

	// -1 outside the board, so every query there is false.
	int BlockAt(int x, int y){
		if(x < 0 || x >= _blocks.GetLength(0) || y < 0 || y >= _blocks.GetLength(1)){
			return -1;
		}
		return _blocks[x, y];
	}

	public bool BackgroundBlockWall(int x, int y){
		int b = BlockAt(x, y);
		return b == BLOCK_WALL || b == BLOCK_WALL1 || b == BLOCK_WALL2;
	}
	public bool BackgroundBlockWall1(int x, int y){
		return BlockAt(x, y) == BLOCK_WALL1;
	}
	public bool BackgroundBlockWall2(int x, int y){
		return BlockAt(x, y) == BLOCK_WALL2;
	}
	public bool BackgroundBlockBlank(int x, int y){
		return BlockAt(x, y) == BLOCK_BLANK;
	}
	public bool BackgroundBlockBLANK_W(int x, int y){
		return BlockAt(x, y) == BLOCK_BLANK_W;
	}
	public bool BackgroundBlockGold(int x, int y){
		return BlockAt(x, y) == BLOCK_GOLD;
	}
	public bool BackgroundBlockGold_H(int x, int y){
		return BlockAt(x, y) == BLOCK_GOLD_H;
	}
	public bool BackgroundBlockChain(int x, int y){
		return BlockAt(x, y) == BLOCK_CHAIN;
	}
	public bool BackgroundBlockDChain(int x, int y){
		return BlockAt(x, y) == BLOCK_DCHAIN;
	}
	public bool BackgroundBlockTChain(int x, int y){
		return BlockAt(x, y) == BLOCK_TCHAIN;
	}

	public void SetBackgroundBlank(int x, int y){
		_blocks[x, y] = BLOCK_BLANK;
	}
	public void SetBackgroundGoldH(int x, int y){
		_blocks[x, y] = BLOCK_GOLD_H;
	}
	public void SetBackgroundWall1(int x, int y){
		_blocks[x, y] = BLOCK_WALL1;
	}
	public void SetBackgroundChain1(int x, int y){
		_blocks[x, y] = BLOCK_CHAIN;
	}
	public void SetBackgroundChain2(int x, int y){
		_blocks[x, y] = BLOCK_DCHAIN;
	}

	/// <summary>
	/// The stage is won once every cell is gold or plain wall.
	/// </summary>
	public void SetBackgroundGold(int x, int y){
		_blocks[x, y] = BLOCK_GOLD;
		foreach(int b in _blocks){
			if(b != BLOCK_GOLD && b != BLOCK_WALL){
				return;
			}
		}
		GameEngine.GetInstance().GameVictoryPending();
	}
}
