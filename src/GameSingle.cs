/*
 * Runs one single-player board of a ball-shooting brick game on top of the Game base class.
 * GameInit lays out a grid between the top and bottom widgets and derives difficulty values from
 * its row count. It then either rebuilds a saved board through ResumeGame or spawns one ball and
 * the opening rows. Touch handlers aim and fire through topWidget. Update waits until as many dots
 * sit in the prepare list as controlBalls counts; NextRound then moves every block and prop one
 * row up, adds a row at index 0, and a second later JudgeFinish ends the game or unlocks touch.
 * liveBlock and liveProps mirror the board and feed SaveGame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameSingle : Game
{
	public Transform dotsParent;
	public Transform blocksParent;
	public TopWidget topWidget;
	public BottomWidget bottomWidget;
	public Transform textParent;
	public Transform psParent;

	public PhysicsMaterial2D bounceMat;

	public Material dotMat;
	public Sprite dotStatus0;
	public Sprite dotStatus1;

	public bool acceptTrail=true;
	public Color trailColor = Color.white;
	public float trailStartWidth = 0.2f;

	/// <summary>
	/// True for a board started fresh; GameRevive sets it false, and it is saved as
	/// lastNewGameStatus.
	/// </summary>
	internal bool isNewGame=true;
	/// <summary>
	/// Caps controlBalls for prop spawning and also scales the largest block number NewRowBlocks
	/// may produce.
	/// </summary>
	internal int AllBallLimit = 60;

	//下方
	internal Vector2 blockSize = Vector2.zero; //单个格子的大小
	/// <summary>
	/// In the code x holds the column count (from the width) and y the row count (from the height).
	/// </summary>
	internal Vector2 blockRowCol = Vector2.zero; //row, col
	/// <summary>
	/// Grid area in blocksParent space: x is the left edge, y the bottom, and blocks sit at (0.5 +
	/// column) and (0.5 + row) cells from it.
	/// </summary>
	internal Rect blockRect; //计算
	/// <summary>
	/// Blocks currently on the board; RecycleBlocks takes them out, so the list only holds living
	/// widgets.
	/// </summary>
	List<BlockWidget> liveBlock = new List<BlockWidget>();
	List<PropsWidget> liveProps = new List<PropsWidget>();
	/// <summary>
	/// Update ends the round only when the returned dots equal this count, so ForceAddDot and
	/// ExtraDot raise it and MissDot lowers it.
	/// </summary>
	internal int controlBalls; //当前本局的小球数量

	/// <summary>
	/// Starts true and stays true until JudgeFinish finds no block in the last row; Update sets it
	/// again when a round ends.
	/// </summary>
	internal bool lockTouch=true;
	/// <summary>
	/// Raised once per NewRowBlocks call; its parity picks full or half rows and its size drives
	/// block numbers.
	/// </summary>
	long rollNumber=0; //当前滚动的次数
	Vector2 power = Vector2.zero;
	float gameTim = 0f;
	internal float waitNextSound = 0f;
	float deltaTouchTim = 0f;
	/// <summary>
	/// -1 means idle; EndTouch sets 6 seconds and Update counts down to show the fast-forward
	/// button.
	/// </summary>
	float waitToFast = -1f;
	internal int growBalls = 0; //不作数的增长球(用于平衡奖励球产生速度)

	/// <summary>
	/// The row count clamped to at most 10, the basis for the three tuning values below it.
	/// </summary>
	float cacheBlockRowColY = 0f;
	/// <summary>
	/// Rolls needed per reward prop: props may spawn while rollNumber / maxRowBall exceeds
	/// growBalls plus props on the board.
	/// </summary>
	float maxRowBall = 0f;
	/// <summary>
	/// Multiplier for the stronger blocks, which can reach number * maxNumberRate.
	/// </summary>
	float maxNumberRate = 0f;
	/// <summary>
	/// A cell gets a random block when Random.Range(0, maxRowNumber) returns 1, a 1-in-maxRowNumber
	/// chance.
	/// </summary>
	int maxRowNumber = 2;

	protected void Awake()
	{
		base.Awake ();
		UpdateSkin ();
	}

	protected void Start()
	{
		base.Start();
		transform.localPosition = new Vector3 (0,-utils.OffsetIphoneX(),-1f);
	}

	void OnEnable()
	{
		base.OnEnable ();
	}

	void OnDisable()
	{
		base.OnDisable ();
	}

	public void UpdateSkin()
	{
		List<DotSkinInfo> skinInfos = DotSkins.DotSkinInfos;
		acceptTrail = skinInfos[GameUser.Instance.curSkin].acceptTrail;
		trailColor = skinInfos[GameUser.Instance.curSkin].trailColor;
		trailStartWidth = skinInfos[GameUser.Instance.curSkin].trailWidth;
		// Scales the skin's trail width by screen aspect and canvas width; e.g. a 1080x1920 screen
		// with a 720-wide canvas gives 1080 * 1.6 * 1 / 1920 = 0.9.
		trailStartWidth *= Screen.width * 1.6f * (720 / UIManager.selfInstance.canvasSize.x) / Screen.height;

		dotStatus0 = Resources.Load<Sprite>(string.Format("tex/{0}-1",skinInfos[GameUser.Instance.curSkin].skinCode));
		dotStatus1 = Resources.Load<Sprite>(string.Format("tex/{0}-2",skinInfos[GameUser.Instance.curSkin].skinCode));

		// The shared dot material takes the first sprite's texture, and the loop below refreshes
		// dots already on screen.
		dotMat.SetTexture ("_SelfTex",dotStatus0.texture);

		DotWidget[] dots = dotsParent.GetComponentsInChildren<DotWidget>();
		for (int i = 0; i < dots.Length; i++) {
			dots [i].SwitchShooter (true, true);
		}
	}

	public override void SaveGame()
	{
		//dots
		List<DataDots> dataDots = new List<DataDots>();
		// If a shot is in flight, saved rows are shifted one up as NextRound would do, and the
		// flag makes ResumeGame add the pending new row.
		bool addRow = topWidget.isShot;
		//blocks
		List<DataBlocks> dataBlocks = new List<DataBlocks>();
		for (int i = 0; i < liveBlock.Count; i++) {
			BlockWidget widget = liveBlock [i];
			// Blocks at 0 are skipped, as are inactive props and dead dots below.
			if (widget.number > 0) {
				DataBlocks dataBlock = new DataBlocks ();
				dataBlock.colRow = widget.mColRow;
				if (addRow) {
					dataBlock.colRow.y += 1;
				}
				dataBlock.typeIndex = (int)widget.mType;
				dataBlock.isHalfRow = widget.isHalfRow;
				dataBlock.number = widget.number;
				dataBlocks.Add (dataBlock);
			}
		}
		//props
		List<DataProps> dataProps = new List<DataProps>();
		for (int i = 0; i < liveProps.Count; i++) {
			PropsWidget widget = liveProps [i];
			if (widget.isActive) {
				DataProps dataProp = new DataProps ();
				dataProp.colRow = widget.mColRow;
				if (addRow) {
					dataProp.colRow.y += 1;
				}
				dataProp.typeIndex = (int)widget.mType;
				dataProp.isHalfRow = widget.isHalfRow;
				dataProps.Add (dataProp);
			}
		}

		DotWidget[] dots = dotsParent.GetComponentsInChildren<DotWidget>();
		for (int i = 0; i < dots.Length; i++) {
			if (!dots [i].isDead) {
				DataDots data = new DataDots ();
				data.isDouble = dots [i].isDouble;
				dataDots.Add (data);
			}
		}

		GameUser.Instance.SaveLastGameData (isNewGame, UIManager.selfInstance.gamePanel.isRunStartVideo,UIManager.selfInstance.gamePanel.gameVideoTimes, UIManager.selfInstance.gamePanel.costTim, rollNumber, addRow, dataDots, dataBlocks, dataProps);
	}

	/// <summary>
	/// Returns false when no dots were saved, which GameInit takes as "start fresh"; it relies on
	/// maxRowBall and the grid already being computed.
	/// </summary>
	bool ResumeGame()
	{
		GameUser useInfo = GameUser.Instance;
		if (useInfo.dataDotsList.Count > 0) {
			isNewGame = useInfo.lastNewGameStatus;
			rollNumber = useInfo.lastRollNumber;
			// Rebuilds growBalls from the roll count, at least 1; e.g. rollNumber 30 and
			// maxRowBall 2.6 give round(11.54) = 12.
			growBalls = Mathf.RoundToInt(rollNumber / maxRowBall);
			growBalls = growBalls <= 0 ? 1 : growBalls;
			controlBalls = useInfo.dataDotsList.Count;

			// The integer division runs before CeilToInt, so 25 dots give cLine 2: ten at 96 units
			// above topWidget, ten at 64, five at 32.
			int cLine = Mathf.CeilToInt (controlBalls / 10);
			int xIndex = 0;
			for (int cIndex = 0; cIndex < useInfo.dataDotsList.Count; cIndex++) {
				DataDots one = useInfo.dataDotsList [cIndex];
				DotWidget dot = NewDot (dotsParent, new Vector2 ((-6 + xIndex) * 16f * 2.5f,32f*(cLine+1)) + topWidget.mPos, true);
				if (one.isDouble) {
					dot.DoubleSize ();
				}
				topWidget.InsertPrepareDots (dot);

				xIndex++;
				if (xIndex >= 10) {
					cLine--;
					xIndex = 0;
				}
			}

			for (int i = 0; i < useInfo.dataBlocksList.Count; i++) {
				DataBlocks data = useInfo.dataBlocksList [i];
				Vector2 bornPos = Vector2.zero;
				if (!data.isHalfRow) {
					// Full-row cells are centred in their column, half-row cells shifted half a
					// cell right.
					bornPos = new Vector2 (blockRect.x + (0.5f + data.colRow.x) * blockSize.x, (0.5f + data.colRow.y) * blockSize.y);
				} else {
					bornPos = new Vector2 (blockRect.x + (1f + data.colRow.x) * blockSize.x, (0.5f + data.colRow.y) * blockSize.y);
				}
				BlockWidget widget = NewBlock (blocksParent, (BlockWidget.BlockType)data.typeIndex, bornPos);
				widget.isHalfRow = data.isHalfRow;
				widget.GotoTarget (data.colRow, bornPos);
				widget.UpdateNumber (data.number);
				liveBlock.Add (widget);
			}

			for (int i = 0; i < useInfo.dataPropsList.Count; i++) {
				DataProps data = useInfo.dataPropsList [i];
				// Props shifted past the last row by a mid-shot save are dropped.
				if (data.colRow.y < blockRowCol.y) {
					Vector2 bornPos = Vector2.zero;
					if (!data.isHalfRow) {
						bornPos = new Vector2 (blockRect.x + (0.5f + data.colRow.x) * blockSize.x, (0.5f + data.colRow.y) * blockSize.y);
					} else {
						bornPos = new Vector2 (blockRect.x + (1f + data.colRow.x) * blockSize.x, (0.5f + data.colRow.y) * blockSize.y);
					}
					PropsWidget widget = NewProps (blocksParent, (PropsWidget.PropsType)data.typeIndex, bornPos);
					widget.isHalfRow = data.isHalfRow;
					widget.GotoTarget (data.colRow, bornPos);
					liveProps.Add (widget);
				}
			}

			if (useInfo.lastAddRow) {
				NewRowBlocks (2, 0);
			}

			return true;
		}
		return false;
	}

	public override void GameInit()
	{
		base.GameInit ();

		// The widgets are placed first because blockRect below is measured from their positions.
		topWidget.UpdatePosition (new Vector3 (0,gameSize.y / 2 - topWidget.topOffset, 0));
		bottomWidget.UpdatePosition (new Vector3 (0,-gameSize.y / 2 + bottomWidget.bottomOffset + utils.OffsetIphoneX(), 0));
		topWidget.UpdateLen (topWidget.mPos.y - bottomWidget.mPos.y);

		// Grid is 610 wide and centred, starts 30 above the bottom widget and ends 125 below the
		// top widget.
		blockRect.width = 610f;
		blockRect.x = -blockRect.width / 2;
		blockRect.y = bottomWidget.mPos.y + 30f;
        blockRect.height = -125 + topWidget.transform.localPosition.y - blockRect.y;

		// Cells are about 100 units: 610 gives 6 columns of about 101.7 each.
		blockRowCol.x = Mathf.FloorToInt(blockRect.width / 100f);
		blockSize.x = blockRect.width / blockRowCol.x;
		blockRowCol.y = Mathf.FloorToInt(blockRect.height / 100f);
		blockSize.y = blockRect.height / blockRowCol.y;

		// Short grids get bouncier balls: 7 rows give 0.85 + 2 * 0.024 = 0.898, while 9 or more
		// rows stay at 0.85.
		bounceMat.bounciness = 0.85f + (9f - blockRowCol.y) * 0.024f;
		bounceMat.bounciness = bounceMat.bounciness <= 0.85f ? 0.85f : bounceMat.bounciness;
		blocksParent.localPosition = new Vector3 (0,blockRect.y,0.1f);

		rollNumber = 0;
		growBalls = 0;
		liveBlock.Clear ();
		liveProps.Clear ();
		controlBalls = 0;
		lockTouch = true;
		gameTim = 0f;
		waitToFast = -1f;

		cacheBlockRowColY = blockRowCol.y;
		cacheBlockRowColY = cacheBlockRowColY >= 10f ? 10f : cacheBlockRowColY;
		// E.g. 7 rows: 2 * 1.5 * 0.18 = 0.54, plus 1.5 gives 2.04; 10 rows would give 2.85 and are
		// capped at 2.6; 5 rows or fewer give 1.5.
		maxRowBall = (cacheBlockRowColY - 5f) * 1.5f * 0.18f; //现在这个样子最顶行爆炸球 0.8个 底行爆炸球 0.31球 14行主，5行主 4行副
		maxRowBall = maxRowBall <= 0f ? 0f : maxRowBall;
		maxRowBall += 1.5f;
		maxRowBall = maxRowBall >= 2.6f ? 2.6f : maxRowBall;

		// E.g. 10 rows: 5 * 1.5 * 0.19 = 1.425, plus 1.2 gives 2.625.
		maxNumberRate = (cacheBlockRowColY - 5f) * 1.5f * 0.19f;
		maxNumberRate = maxNumberRate <= 0f ? 0f : maxNumberRate;
		maxNumberRate += 1.2f;

		// E.g. 8 rows give 4 - 2 = 2 and 4 rows give 3; results of 1 or less become 2.
		maxRowNumber = Mathf.RoundToInt( 4f - cacheBlockRowColY / 4f);
		maxRowNumber = maxRowNumber <= 1 ? 2 : maxRowNumber;

		if (!ResumeGame ()) {
			BornBalls (dotsParent, new Vector2(-100f,-16f)+topWidget.mPos, 1,5,true);
			controlBalls = 1;
			isNewGame = true;
			BornBlock ();
		}
	}

	/// <summary>
	/// Fills rows from floor((rows - 5) / 2) down to 0, e.g. 10 rows fill rows 2, 1, 0 with start
	/// offsets 2, 3, 4 cells below, so lower rows rise from further away. Under 5 rows nothing is
	/// placed.
	/// </summary>
	void BornBlock()
	{
		int bornTopRow = Mathf.FloorToInt((blockRowCol.y - 5f) / 2);
		for (int i = bornTopRow; i >= 0; i--) {
			UIManager.UpdateRandomState (-1);
			NewRowBlocks (2 + bornTopRow - i, i);
		}
	}

	/// <summary>
	/// 创建Blocks
	/// offsetNum 从该行开始绘制
	/// </summary>
	void NewRowBlocks(int offsetNum=2,int toNum=0)
	{
		// Incremented first, so the first row has rollNumber 1 and is a full row.
		rollNumber += 1;
		int liveDoubleTim = 0;
		int liveExtraTim = 0;
		long dieByNumber = 0;
		// E.g. rollNumber 20, growBalls 6 and maxNumberRate 2.625 give 19 + round(7.875) = 27,
		// then clamped to at least 1 and at most ceil(rows * 0.5 * AllBallLimit).
		long number = Mathf.RoundToInt(rollNumber * 0.95f); //第一排为1
		number += Mathf.RoundToInt(growBalls * maxNumberRate * 0.5f);
		number = number <= 1 ? 1 : number; //防止产生数据为0的Block
		long maxNumber = Mathf.CeilToInt (cacheBlockRowColY * 0.5f * AllBallLimit);
		number = number >= maxNumber ? maxNumber : number;

		int canReach = 0;
		bool directLeftToRight = UnityEngine.Random.Range (0, 2) == 1;

		for (int i = directLeftToRight ? 0 : (int)(blockRowCol.x - 1f); i < blockRowCol.x && i >= 0; i = directLeftToRight ? i + 1 : i - 1) {
			Vector2 bornPos = Vector2.zero;
			Vector2 toTarget = Vector2.zero;
			bool isHalfRow = false;
			// Odd rolls fill every column; even rolls sit between columns and skip the last
			// column, giving one cell fewer.
			if (rollNumber % 2 == 1) {
				isHalfRow = false;
				bornPos = new Vector2 (blockRect.x + (0.5f + i) * blockSize.x, -offsetNum * blockSize.y);
				toTarget = new Vector2 (blockRect.x + (0.5f + i) * blockSize.x, (0.5f + toNum) * blockSize.y);
			} else {
				if (i == blockRowCol.x - 1f) {
					continue;
				}
				isHalfRow = true;
				bornPos = new Vector2 (blockRect.x + (1f + i) * blockSize.x, -offsetNum * blockSize.y);
				toTarget = new Vector2 (blockRect.x + (1f + i) * blockSize.x, (0.5f + toNum) * blockSize.y);
			}
			//长度限制
			if ( UnityEngine.Random.Range (0, maxRowNumber) == 1 || (canReach <= 0 && (directLeftToRight ? (i == blockRowCol.x - 2f) : (i == 1)))) {
				BlockWidget widget = NewBlock (blocksParent, (BlockWidget.BlockType)UnityEngine.Random.Range (0, 4), bornPos);
				widget.isHalfRow = isHalfRow;
				widget.GotoTarget (new Vector2 (i, toNum), toTarget);
				// After two strong blocks in a row every block is normal, with a value truncated
				// from a float roll starting at number / 2 (at least 1).
				if (dieByNumber >= 2 || UnityEngine.Random.Range (0, 2) == 1) {
					//block
					long beginNumber = number/2;
					beginNumber = beginNumber <= 1 ? 1 : beginNumber;
					widget.UpdateNumber ((long)UnityEngine.Random.Range (beginNumber, number + 1L));
				} else {
					//变大的block (是为了数值强劲)
					dieByNumber++;
					// Strong block: with number 27 and rate 2.625, (int)70.875 / 4 = 17, so the
					// value runs from 17 up to about 70.
					int addRateNumber = (int)(number * maxNumberRate) / 4;
					addRateNumber = addRateNumber <= 1 ? 1 : addRateNumber;
					widget.UpdateNumber ((long)UnityEngine.Random.Range (addRateNumber, number * maxNumberRate));
				}
				liveBlock.Add (widget);
			} else if (controlBalls < AllBallLimit && Mathf.RoundToInt(rollNumber / maxRowBall) > growBalls + liveProps.Count) {
				//这样代表出现奖励的倍数很高 | 享受时间 == liveBallsList.Count
				if (UnityEngine.Random.Range (0, 2 + ((rollNumber / maxRowBall) - liveProps.Count + 1f - controlBalls <= 1f ? 1 : (-1))) == 0) {
					// Props keep coming in this row until at least one of each kind has been
					// placed.
					if (liveDoubleTim <= 0 || liveExtraTim <= 0) {
						PropsWidget widget = null;
						if (UnityEngine.Random.Range (0, 2) == 1) {
							widget = NewProps (blocksParent, PropsWidget.PropsType.EXTRA_DOT, bornPos);
							liveExtraTim += 1;
						} else {
							widget = NewProps (blocksParent, PropsWidget.PropsType.DOUBLE, bornPos);
							liveDoubleTim += 1;
						}
						widget.isHalfRow = isHalfRow;
						widget.GotoTarget (new Vector2 (i, toNum), toTarget);
						liveProps.Add (widget);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears blocks in the top three rows (row 7 and up with 10 rows), then saves. The i-- relies
	/// on Clear taking the block out of liveBlock; otherwise the loop would not advance.
	/// </summary>
	public void GameRevive()
	{
		isNewGame = false;
		for (int i = 0; i < liveBlock.Count; i++) {
			if (liveBlock[i].mColRow.y>= blockRowCol.y - 3f) {
				liveBlock[i].Clear (false);
				i--;
			}
		}
		SaveGame ();
	}

	public override void GameStart()
	{
		base.GameStart ();
		JudgeFinish ();
	}

	public override void GameFinish()
	{
		base.GameFinish ();
		status = PLAYSTATUS.NONE;
		UIManager.selfInstance.gamePanel.GameFinish();
	}

	/// <summary>
	/// With 10 rows, a block in row 9 ends the game after one second, and row-8 blocks swing as a
	/// warning. The !reachTop test only affects blocks listed after the first top block.
	/// </summary>
	void JudgeFinish()
	{
		bool reachTop = false;
		for (int i = 0; i < liveBlock.Count; i++) {
			if (liveBlock[i].mColRow.y >= blockRowCol.y - 1f) {
				reachTop = true;
				liveBlock [i].PlaySwing (0f);
			} else if (liveBlock[i].mColRow.y >= blockRowCol.y - 2f && !reachTop) {
				liveBlock [i].PlaySwing (0f);
			}
		}
		if (reachTop) {
			Game.main.status = Game.PLAYSTATUS.STOP;
			Invoke ("GameFinish",1f);
		} else {
			lockTouch = false;
		}
	}

	public override void GameClear(bool isRemove)
	{
		base.GameClear (isRemove);
	}

	public override void ShowText(Vector2 bornPos, string str, Color c, float fontSize=280f)
	{
		NewText (textParent, bornPos, str, c, fontSize);
	}

	public override void ShowPs(Vector2 bornPos, PSWidget.PSType useType, Color c)
	{
		NewPS (psParent, bornPos, useType, c);
	}

	/// <summary>
	/// Adds dots in lines of up to ten, 33.6 apart, starting 32 * (number / 6 + 7) above topWidget;
	/// growBalls grows by a third, e.g. 5 dots add round(1.67) = 2.
	/// </summary>
	public override void ForceAddDot(int number, int lv)
	{
		controlBalls += number;
		growBalls += Mathf.RoundToInt (number / 3f);
		int rowCount = number > 10 ? 10 : number;
		int cLine = Mathf.CeilToInt (number / 6);
		int xIndex = 0;
		for (int cIndex = 0; cIndex < number; cIndex++) {
			DotWidget dot = NewDot (dotsParent, new Vector2 ((-rowCount / 2f +xIndex) * 16f * 2.1f,32f* (cLine+7)) + topWidget.mPos, true);
			topWidget.InsertPrepareDots (dot);

			xIndex++;
			if (xIndex >= rowCount) {
				cLine --;
				xIndex = 0;
			}
		}
	}

	/// <summary>
	/// 产生额外的小球
	/// </summary>
	public override List<DotWidget> ExtraDot(DotWidget sourceDot, int number=1, bool needSameLevel=false)
	{
		List<DotWidget> extraDots = base.ExtraDot (sourceDot, number, needSameLevel);
		for (int i = 0; i < extraDots.Count; i++) {
			// New dots are pushed upward at half force with a random sideways tilt; growBalls
			// rises by one per call, not per dot.
			extraDots [i].Force (new Vector2 (UnityEngine.Random.Range(-1f,1f), 1f).normalized * force * 0.5f, false);
		}
		controlBalls += number;
		growBalls += 1;
		return extraDots;
	}

	public override void MissDot()
	{
		controlBalls -= 1;
	}

	public override void RecycleBlocks(BlockWidget block)
	{
		base.RecycleBlocks (block);
		// The Contains check tolerates widgets that were never tracked here.
		if (liveBlock.Contains (block)) {
			liveBlock.Remove (block);
		}
	}

	public override void RecycleProp(PropsWidget props)
	{
		base.RecycleProp (props);
		if (liveProps.Contains (props)) {
			liveProps.Remove (props);
		}
	}

	/// <summary>
	/// With useScale the result is (pos.x, -2 / (|pos.x| + 0.01)), e.g. x = 100 gives (100, -0.02)
	/// and x = 0 gives (0, -200). Without it, the result is the touch minus the last dot in
	/// dotsDownList.
	/// </summary>
	Vector2 GetVector(Vector3 pos, bool useScale=true)
	{
		if (useScale) {
			Vector2 animOffset = Vector2.zero;
			animOffset.y = pos.y + 2f / (Mathf.Abs (pos.x) + 0.01f);
			return new Vector2 (pos.x, pos.y) - animOffset;
		} else {
			Vector2 bottomPos = topWidget.dotsDownList [topWidget.dotsDownList.Count - 1].position;
			return new Vector2 (pos.x, pos.y) - bottomPos;
		}
	}

	protected override void StartTouch(Vector3 pos)
	{
		deltaTouchTim = Time.unscaledTime;
	}

	protected override void HoldTouch(Vector3 pos)
	{
		// Holding longer than 0.2 s shows the aim guide; a quicker tap aims straight from the
		// bottom dot in EndTouch.
		if (!lockTouch && !topWidget.isShot && (Time.unscaledTime - deltaTouchTim > 0.2f)) {
			topWidget.SwitchEmiter(true);
			topWidget.UpdateEmiter (utils.xAxleVTD(GetVector (pos)), pos.y);
		}
	}

	protected override void EndTouch(Vector3 pos)
	{
		if (!lockTouch && !topWidget.isShot) {
			if (Time.unscaledTime - deltaTouchTim <= 0.2f) {
				topWidget.UpdateEmiter (utils.xAxleVTD(GetVector (pos, false)), pos.y);
			}
			waitToFast = 6f;
			topWidget.SwitchEmiter (false);
			topWidget.ShotDot (force);
		}

	}

	void NextRound()
	{
		//需要一个队列做缓冲
		for (int i = 0; i < liveBlock.Count; i++) {
			liveBlock [i].mColRow.y += 1;
			Vector2 bornPos = Vector2.zero;
			if (!liveBlock [i].isHalfRow) {
				bornPos = new Vector2 (blockRect.x + (0.5f + liveBlock [i].mColRow.x) * blockSize.x, (0.5f + liveBlock [i].mColRow.y) * blockSize.y);
			} else {
				bornPos = new Vector2 (blockRect.x + (1f + liveBlock [i].mColRow.x) * blockSize.x, (0.5f + liveBlock [i].mColRow.y) * blockSize.y);
			}
			liveBlock[i].GotoTarget (liveBlock[i].mColRow, bornPos);
		}
		for (int i = 0; i < liveProps.Count; i++) {
			liveProps[i].mColRow.y += 1;
			if (liveProps[i].mColRow.y >= blockRowCol.y) {
				liveProps [i].PlayGoneScale (0f);
			} else {
				Vector2 bornPos = Vector2.zero;
				if (!liveProps [i].isHalfRow) {
					bornPos = new Vector2 (blockRect.x + (0.5f + liveProps [i].mColRow.x) * blockSize.x, (0.5f + liveProps [i].mColRow.y) * blockSize.y);
				} else {
					bornPos = new Vector2 (blockRect.x + (1f + liveProps [i].mColRow.x) * blockSize.x, (0.5f + liveProps [i].mColRow.y) * blockSize.y);
				}
				liveProps[i].GotoTarget (liveProps[i].mColRow, bornPos);
			}
		}
		//创建一排可攻击的方块 rollNumber越大 概率越多 球概率越多
		NewRowBlocks (2, 0);
		Invoke ("JudgeFinish", 1f);
	}

	protected void Update()
	{
		if (status == PLAYSTATUS.RUN) {
			float dTim = Time.deltaTime;
			waitNextSound -= dTim;
			gameTim += dTim;
			// The round ends once every counted ball is back in the prepare list; touch is locked
			// before NextRound so no shot starts while rows move.
			if (topWidget.isShot && topWidget.dotsSecPrepareList.Count == controlBalls) {
				waitToFast = -1f;
				UIManager.selfInstance.gamePanel.OnStopFast ();
				topWidget.SwitchPrepare ();
				lockTouch = true;
				NextRound ();
			}

			if (waitToFast != -1f) {
				waitToFast -= dTim;
				if (waitToFast <= 0f) {
					waitToFast = -1f;
					UIManager.selfInstance.gamePanel.fastGo.SetActive (true);
				}
			}
		}
		base.Update ();
	}
}
