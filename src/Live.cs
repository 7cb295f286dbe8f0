/*
 * Plays back a recorded battle: `bf.record.list` holds one `BattleLine` per action, and
 * `roundIndex` is the current position in it. `Excute` reads the line at `roundIndex`. It either
 * starts the summon sequence, or attaches a `Runner` component to this GameObject to animate the
 * line, or applies the line's state at once and moves on. `OnScriptRunnOver` ends a played line:
 * it applies the final HP and buff state through `UpdateChara`, advances `roundIndex` and
 * re-enters `Excute` one frame later. Past the last line, PVE wins move the left team to the next
 * wave and ask the server for the next `BattleField` through `SetBattleField`; other outcomes go
 * to `GameOver`. All lookups assume `teams[0]` is the left team and `teams[1]` the right one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Battle.Other.Closeup;
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Live : MonoBehaviour
{
	/// <summary>
	/// Static lock object, so it is shared by every `Live` instance; it is only taken in
	/// `SetBattleField`.
	/// </summary>
	private static System.Object o = new object ();
	/// <summary>
	/// One-based wave number, used as `currPosInfo.right[currWave - 1]`; wave 1 reads `right[0]`.
	/// It is raised only in `InitNextWaveOver`, after the next enemy team has entered the stage.
	/// </summary>
	public int currWave = 1;    //当前波的
	//用于小怪波摄像头的回归
	public List<Team> teams = new List<Team> ();
	/// <summary>
	/// Summon id last chosen in the summon UI; `Reconnection` sends it again and `SetBattleField`
	/// resets it to 0.
	/// </summary>
	public int currSummon;
	public BattleField bf;
	public BattlePosInfo currPosInfo;            //战斗阵形数据
	/// <summary>
	/// The pet character created by `CreateSummon`; `ExitSummon` destroys it and sets this back to
	/// null, so it is non-null only while a summon is on stage.
	/// </summary>
	public Charactor summonChara;

	public bool IsBoss {
		get {
			// Each step of the chain returns false on missing data. For example, with `currWave` 3
			// and only two right formations, `Count >= currWave` fails and the wave counts as not
			// a boss wave.
			if (currPosInfo != null && currPosInfo.right != null && currPosInfo.right.Count >= currWave && currPosInfo.right [currWave - 1].attackers != null && currPosInfo.right [currWave - 1].attackers.Count > 0 && currPosInfo.right [currWave - 1].attackers [0] != null) {
				return currPosInfo.right [currWave - 1].attackers [0].roleInfo.npcType == 1;
			} else {
				return false;
			}
		}
	}
	/// <summary>
	/// Set while a summon plays and at game over; `Update` ignores camera dragging while it is
	/// true.
	/// </summary>
	public bool isOver;
	/// <summary>
	/// Number of distinct `round` values in the record; only `ShowLog` reads it.
	/// </summary>
	private int totalRound;
	/// <summary>
	/// Index of the line being played. Any value at or past the record length makes `Excute` take
	/// the end-of-battle branch.
	/// </summary>
	public int roundIndex;	//总的执行序列
	public bool isReqNextBack = true;
	/// <summary>
	/// Highest wave `SetBattleField` has accepted. Starting at -1 lets wave 0 or above through the
	/// first time.
	/// </summary>
	public int currBattleFieldWave = -1;
	//重连用
	public bool isConnectionBack;
	/// <summary>
	/// Main camera pose saved by `ExcuteSummon`; `ExitSummon` puts position and rotation back from
	/// it.
	/// </summary>
	private Vector3 summonBeforeV3;
	private Quaternion summonBeforeQu;
	private Vector3 summonBeforeAg;
	private GameObject elementFxGo;
	private float waitTime;
	public bool IsLastRound {
		get {
			// True only on the final entry; with 10 lines that is index 9.
			if (roundIndex == bf.record.list.Count - 1) {
				return true;
			}
			return false;
		}
	}

	//召唤兽摄像机位置信息
	private SummonCameraInfo[] summonCameraInfos = new SummonCameraInfo[] {
		new SummonCameraInfo (new Vector3 (3.59f, 2.87f, -1.82f), new Vector3 (29.8f, -50, 0)),
		new SummonCameraInfo (new Vector3 (4.45f, 3.69f, -2.46f), new Vector3 (29.8f, -50, 0))
	};

	/// <summary>
	/// Returns the current wave's right formation. A null slot falls back to the first wave's
	/// formation, and a list shorter than `currWave` logs an error and returns null.
	/// </summary>
	public TeamPosInfo GetRightPosInfo ()
	{
		if (currPosInfo != null && currPosInfo.right != null && currPosInfo.right.Count >= currWave) {
			if (currPosInfo.right[currWave - 1] != null) {
				return currPosInfo.right[currWave - 1];
			} else {
				return currPosInfo.right [0];
			}
		} else {
			Debug.LogError ("RightPosInfo is null");
			return null;
		}
	}
	//创建队伍
	public IEnumerator CreatTeams (BattlePosInfo bp)
	{
		yield return StartCoroutine (CreatTeam (0, bp.left [0]));
		yield return StartCoroutine (CreatTeam (1, bp.right [currWave - 1]));
	
		teams [0].rivalTeam = teams [1];
		teams [1].rivalTeam = teams [0];
		yield return null;
	}

	/// <summary>
	/// `isLeft` is an int where 0 means left. It doubles as `team.index`, so index matches the
	/// team's slot in `teams` only when the left team is created first.
	/// </summary>
	private IEnumerator CreatTeam (int isLeft, TeamPosInfo tpi)
	{
		string strTeam = string.Empty;
		List<Transform> posList = null;

		if (isLeft == 0) {
			strTeam = "left";
			posList = ScenePosField.Ins.leftTeamPos;
		} else {
			strTeam = "right";
			posList = ScenePosField.Ins.rightTeamPos;
		}
	
		GameObject goTeam = null;
		Team team = null;
		// Fills `goTeam` through the `ref` parameter from the "team" prefab.
		GameTool.LoadPrefabAsGameObject (ref goTeam, "team", null);
		team = goTeam.GetComponent<Team> ();
	
		// The team joins `teams` only after all its characters exist, so lookups never see a
		// half-built team.
		yield return StartCoroutine (team.CreatChara (tpi, posList));
	
		team.name = "team" + strTeam;
		team.index = isLeft;
		team.isLeft = isLeft == 0 ? true : false;
		team.live = this;
		teams.Add (team);
		yield return new WaitForEndOfFrame ();
	}
	//执行战报
	private void Excute ()
	{
		ScenePosField.Ins.ResetSceneMask ();
		#region 执行整个战斗的胜负结果

		// End of record. A PVE win on a non-terminal field goes to `ClickNext` for the next wave;
		// a PVE loss or the terminal field ends the game. PVP and TEST battles always end, and
		// other battle types start nothing here.
		if (roundIndex >= bf.record.list.Count) {
			Debug.Log ("你" + (bf.record.leftWin ? "胜利了！！" : "你失败了！！！"));
			if (BattleInstance.instance.IsPVE ()) {
				if (bf.terminal || !bf.record.leftWin) {
					//最后一关最后一波战斗失败 或者 攻击到底
					//转到游戏结束界面
					StartCoroutine (GameOver ());
				} else {
					StartCoroutine (ClickNext ());
				}
			}
		
			if (BattleInstance.instance.IsPVP ()) {
				StartCoroutine (GameOver ());
			}
			if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.TEST) {
				StartCoroutine (GameOver ());
			}
		
			return;
		}

		#endregion

		BattleLine bl = bf.record.list [roundIndex];
		ShowLog (bl);


		//判断是否有召唤
		if (IsSummon ()) {
			StartCoroutine (ExcuteSummon ());
		} else {
			bool isPlayed = false;
			if (BattleView.ins == null) {
				Log.e ("BattleView is null");
			}

			// A line without an attacker is a buff settlement. Its effects are applied here and
			// `isPlayed` stays false, so it also takes the pass-through path below.
			if (bl.attacker == null) {
				Log.e ("buff结算");
				UpdateChara (bl, null, false);
			
			} else {
				ReadyAttack (bl);
				if (BattleView.ins != null) {
					// The head HP panel follows the target only for skill 1 or a single target,
					// and only when the target is on the other side. A left attacker updates the
					// enemy panel, a right attacker ours.
					if (bl.defencers != null && bl.defencers.Count > 0)
						if (bl.attacker.skillId == 1 || bl.defencers.Count < 2) {
							if (bl.attacker.isLeft != bl.defencers [0].isLeft) {
								var chara = GetChara (bl.defencers [0]);
								if (bl.attacker.isLeft) {
									BattleView.ins.enemyHeadHp.ChangeChara (chara);
								} else {
									BattleView.ins.ourHeadHp.ChangeChara (chara);
								}
							}
						}
				}
				// False only for skill 3 (see `PlaySingleAttack`); every other skill adds a runner
				// that plays asynchronously.
				isPlayed = PlaySingleAttack (bl);
			}
			
			BattleView.ins.UpdateData (bl.round);
			// Nothing is animating for this line. A temporary `Runner` shows its text and is
			// destroyed, the state is applied, and `Excute` recurses synchronously. Three unplayed
			// lines in a row therefore nest three calls deep.
			if (!isPlayed) {
				string msg = string.Empty;
				if (bl.attacker == null) {
					msg += "buff结算";
				}
				Log.i ("没有进入筛选，直接过掉 ," + msg);
				Runner runner1 = gameObject.AddComponent<Runner> ();
				runner1.battleLine = bl;
				runner1.live = this;
				runner1.ShowText (1);
				Destroy (runner1);
				//放在这里结算是因为buff可能在多个攻击脚本播放期间发生了改变，目前这种情况极少，所以放在这里
				UpdateChara (bl, null, false);
				roundIndex++;
				Excute ();
			}
		}
	}
	//判断是否是召唤
	private bool IsSummon ()
	{
		// Guards against reading past the record, which `OnScriptRunnOver` can reach after
		// `roundIndex` has moved.
		if (bf.record.list.Count <= roundIndex) {
			return false;
		}
		BattleLine bl = bf.record.list [roundIndex];
		if (bl != null && bl.attacker != null && bl.attacker.roleId == 9999 && bl.round == 0) {
			return true;
		}
		return false;
	}
	//隐藏队伍
	private void HideTeam (bool flag)
	{
		BattleLine bl = bf.record.list [roundIndex];
		Team team;
		if (bl.attacker.isLeft) {
			team = teams [0];
		} else {
			team = teams [1];
		}

		GameObject fxPrefab = null;
		Global.BATTLE_FXS.TryGetValue ("fb_battle_enter", out fxPrefab);

		if (team != null) {
			foreach (Charactor tempChara in team.charactors) {
				tempChara.gameObject.SetActive (flag);
				if (flag && fxPrefab != null) {
					GameObject.Instantiate (fxPrefab, tempChara.transform.position, Quaternion.identity);
				}

				if (tempChara.hpBarState == null || tempChara.hpBarState.CurrHp <= 0) {
					var die = tempChara.gameObject.AddComponent<CharactorState_Die> ();
					die.showDieFx = false;
				}
			}
		}
	}

	//执行召唤
	private IEnumerator ExcuteSummon ()
	{
		// Blocks camera dragging for the whole summon; `ExitSummon` clears it.
		isOver = true;
		if (BattleView.ins != null) {
			BattleView.ins.ShowTop (false);
			BattleView.ins.showOrHide.SetActive (false);
		}
		AudioPlay.GetInstance ().LoadEffectOnceWithAudioName ("battleCommon/PetsShow", false);

		BattleLine bl = bf.record.list [roundIndex];
		yield return new WaitForEndOfFrame ();
		// Pose saved before any camera change so `ExitSummon` can return to it.
		summonBeforeV3 = ScenceInit.instance.closeCamera.mainCamera.transform.position;
		summonBeforeQu = ScenceInit.instance.closeCamera.mainCamera.transform.rotation;
		summonBeforeAg = ScenceInit.instance.closeCamera.mainCamera.transform.eulerAngles;
		Transform mainCamera = ScenceInit.instance.closeCamera.mainCamera.transform;
		Transform summonCamera = ScenceInit.instance.closeCamera.summonCamera.transform;

		ScenceInit.instance.hpBarPanel.SetActive (false);
		//播放技能飞屏特效
		GameObject summonFxPrefab = null;
		if (Global.BATTLE_FXS.TryGetValue ("summonFx", out summonFxPrefab)) {
			Transform trans = bl.attacker.isLeft ? ScenePosField.Ins.leftSkillPos : ScenePosField.Ins.rightSkillPos;

			GameObject summonFx = Instantiate (summonFxPrefab, trans.position, Quaternion.identity) as GameObject;
			summonFx.transform.parent = trans;
			summonFx.transform.localRotation = Quaternion.identity; 
			summonFx.transform.localPosition = Vector3.zero;
		}

		yield return new WaitForSeconds (0f);
		yield return new WaitForEndOfFrame ();
	
		//创建宠物
		Attacker summon = null;
		// The pet comes from the field side matching the attacker, not from the battle line.
		if (bl.attacker.isLeft) {
			summon = bf.left.pet;
		} else {
			summon = bf.right.pet;
		}

		// Entry effect named "summon_<roleClass>_in", parented one unit in front of the main
		// camera and destroyed after 0.5 s.
		string summonFxName = "summon_" + summon.roleInfo.roleClass + "_in";
		if (Global.BATTLE_FXS.TryGetValue (summonFxName, out summonFxPrefab)) {
			Vector3 tempPos = mainCamera.position;
			GameObject boomGo = Instantiate (summonFxPrefab, tempPos, Quaternion.identity) as GameObject;
			boomGo.transform.parent = mainCamera;
			boomGo.transform.localPosition = new Vector3 (0, 0, 1);
			boomGo.transform.localRotation = Quaternion.identity; 
			Destroy (boomGo, 0.5f);
		}
		yield return new WaitForSeconds (0.2f);
		yield return new WaitForEndOfFrame ();

		// The attacker's team is hidden so only the pet is on screen.
		HideTeam (false);

		//创建召唤兽
		yield return StartCoroutine (CreateSummon (bl.attacker, summon));

	
		yield return new WaitForSeconds (0.4f);
		// A pet with `modelId` 0 has no model; `CreateSummon` has already finished the line by
		// calling `OnScriptRunnOver`, so no camera switch or runner follows.
		if (summon.roleInfo.modelId != 0) {
			ScenceInit.instance.closeCamera.mainCamera.enabled = false;
			ScenceInit.instance.closeCamera.summonCamera.gameObject.SetActive (true);
		
			SetSummonCamera (summonCamera, mainCamera, summon);
			yield return new WaitForEndOfFrame ();
			SetElementFx (summon);
			yield return new WaitForSeconds (1.0f);
		
		
			// Once the summon camera view has shown for a second, the main camera takes over its
			// pose for the skill.
			mainCamera.position = summonCamera.position;
			mainCamera.rotation = summonCamera.rotation;
		
			// The skill runner gets the summon line with shaking off. `ExitSummon` follows once
			// the line finishes and `OnScriptRunnOver` sees it is still a summon line.
			Runner_Skill runner = gameObject.AddComponent<Runner_Skill> ();
			runner.battleLine = bl;
			runner.isShake = false;
			runner.live = this;
		}
	}
	//设置召唤兽时的摄像头位置信息
	private void SetSummonCamera (Transform summonCamera, Transform mainCamera, Attacker summon)
	{
		// The summon camera is parented under the skill position only to set its local pose, then
		// returned to its old parent, keeping the world pose.
		Transform tempTrans = summonCamera.parent;
		summonCamera.parent = summon.isLeft ? ScenePosField.Ins.leftSkillPos : ScenePosField.Ins.rightSkillPos;
		
		// Matched by model and element. A missing config or non-boss wave keeps entry 0.
		PetConfig petConfig = XmlSysConfig.PetConfig.Find (a => a.modelId == summon.roleInfo.modelId && a.element == summon.roleInfo.element);
		SummonCameraInfo sci = summonCameraInfos [0];
		if (petConfig != null && petConfig.isBoss == 1 && IsBoss) {
			sci = summonCameraInfos [1];
		}
		
		Vector3 tempLocalPos = sci.localPos;
		Vector3 tempEulerAngel = sci.localAngel;
		// Right-side mirroring: local (3.59, 2.87, -1.82) with angles (29.8, -50, 0) becomes
		// (-3.59, 2.87, -1.82) with (29.8, 50, 0).
		if (!summon.isLeft) {
			tempLocalPos.x *= -1;
			tempEulerAngel.y *= -1;
		}
		summonCamera.localEulerAngles = tempEulerAngel;
		summonCamera.localPosition = tempLocalPos;
			
		summonCamera.parent = tempTrans;
		// The main camera copies the summon camera's final pose and field of view, so the switch
		// back is seamless.
		mainCamera.position = summonCamera.position;
		mainCamera.rotation = summonCamera.rotation;
		ScenceInit.instance.closeCamera.mainCamera.fieldOfView = ScenceInit.instance.closeCamera.summonCamera.fieldOfView;
	}
	//设置相关属性的摄像头效果
	private void SetElementFx (Attacker summon)
	{
		Transform summonCamera = ScenceInit.instance.closeCamera.summonCamera.transform;
		// Old effects under "fxPos" are deleted first, so repeated summons do not stack element
		// effects.
		Transform fxPos = summonCamera.FindChild ("fxPos");
		GameTool.DeletChild (fxPos);
		string elementFxName = "summon_element_" + summon.roleInfo.roleClass;
		GameObject elementFxPrefab = null;
		if (Global.BATTLE_FXS.TryGetValue (elementFxName, out elementFxPrefab)) {
			elementFxGo = GameObject.Instantiate (elementFxPrefab) as GameObject;
			elementFxGo.transform.parent = fxPos;
			elementFxGo.transform.localRotation = Quaternion.identity; 
			elementFxGo.transform.localPosition = Vector3.zero;
		}
	
		Camera bgCamera = summonCamera.FindChild ("bgCamera").GetComponent<Camera> ();
		Matrix4x4 matrix44 = bgCamera.projectionMatrix;
		Matrix4x4 mainCameraM44 = summonCamera.GetComponent<Camera> ().projectionMatrix;
		// On the left side the background camera gets the summon camera's projection after
		// resetting its own. On the right side its current projection is scaled by -1 on x,
		// mirroring it horizontally like the camera pose.
		if (summon.isLeft) {			
			matrix44 = mainCameraM44;
			bgCamera.ResetProjectionMatrix ();
		} else {
			matrix44 *= Matrix4x4.Scale (new Vector3 (-1, 1, 1));
		}
		bgCamera.projectionMatrix = matrix44;
	}
	//创建召唤兽
	private IEnumerator CreateSummon (AttackerSnap aks, Attacker summon)
	{

		GameObject goChara = ResInstance.instance.baseCharator;
		Charactor chara = null;
		// No model: the line counts as played right away, and `OnScriptRunnOver` starts
		// `ExitSummon`.
		if (summon.roleInfo.modelId == 0) {
			OnScriptRunnOver ();
			yield return new WaitForEndOfFrame ();
		} else {
			// Model ids above 1000 try a dedicated prefab by id; if it does not load, the shared
			// base character is used.
			if (summon.roleInfo.modelId > 1000) {
				GameObject gc = GameTool.LoadPrefabByPath ("GamePrefab/Charactor/" + summon.roleInfo.modelId);
				if (gc != null) {
					goChara = gc;
				}
			}
			GameObject go = Instantiate (goChara);
			chara = go.GetComponent<Charactor> ();

			//设置模型
			string modelName = Fashion.GetGarmentModleName (summon.roleInfo);

			GameObject charaModle = null;
			Log.err ("summonModelName:" + modelName);
			charaModle = GameTool.LoadResCaching ("GamePrefab/CharactorModel/" + modelName);
			// Falls back to the "M2" model when the named model does not load.
			if (charaModle == null) {
				charaModle = GameTool.LoadResCaching ("GamePrefab/CharactorModel/M2"); 
			}

			GameObject modle = Instantiate (charaModle);
			chara.SetModel (modle, null);
			chara.isLeft = summon.isLeft;
			chara.roleInfo = summon.roleInfo;
			chara.roleId = summon.roleId;
		
			chara.team = summon.isLeft ? teams [0] : teams [1];
			// Joining the team list lets `GetChara` and `UpdateChara` find the pet by `roleId`;
			// `ExitSummon` removes it again.
			chara.team.charactors.Add (chara);
			chara.gameObject.name = summon.roleId.ToString ();
		
			chara.MakeHpBar (summon.hpMax, summon.hp, true, summon.roleInfo.level);
			chara.index = summon.pos;
		
		
			// The pet's stage position is the skill position of its side, not a formation slot.
			chara.stagePosition = summon.isLeft ? ScenePosField.Ins.leftSkillPos.gameObject : ScenePosField.Ins.rightSkillPos.gameObject;
			chara.Start ();
		
			chara.gameObject.AddComponent<CharactorState_GoInStageOfSummon> ();
		
		
			summonChara = chara;
		}
	}
	//退出召唤
	private IEnumerator ExitSummon ()
	{

		Transform mainCamera = ScenceInit.instance.closeCamera.mainCamera.transform;
		Transform summonCamera = ScenceInit.instance.closeCamera.summonCamera.transform;

		//停一小会，等召唤兽的动作做完
		yield return new WaitForEndOfFrame ();
		yield return new WaitForSeconds (1f);
		// Waits about a second for the pet's last animation, then removes it from its team before
		// destroying its HP bar and object.
		if (summonChara != null) {
			summonChara.team.charactors.Remove (summonChara);
			Destroy (summonChara.hpBarState.gameObject);
			Destroy (summonChara.gameObject);
			summonChara = null;
		}
	
		Attacker summon = null;
		// Still reads the summon line, because `roundIndex` is advanced only by `ToWaitNext` at
		// the end of this coroutine.
		BattleLine bl = bf.record.list [roundIndex];
		if (bl.attacker.isLeft) {
			summon = bf.left.pet;
		} else {
			summon = bf.right.pet;
		}
		string summonFxName = "summon_" + summon.roleInfo.roleClass + "_out";
		GameObject summonFxPrefab = null;
		if (Global.BATTLE_FXS.TryGetValue (summonFxName, out summonFxPrefab)) {
			Vector3 tempPos = summonCamera.position;
			GameObject boomGo = Instantiate (summonFxPrefab, tempPos, Quaternion.identity) as GameObject;
			boomGo.transform.parent = summonCamera;
			boomGo.transform.localPosition = new Vector3 (0, 0, 0.5f);
			boomGo.transform.localRotation = Quaternion.identity; 
			Destroy (boomGo, 0.5f);
		}

		yield return new WaitForSeconds (0.2f);
		// Switches back to the main camera at the saved pose and the default field of view.
		ScenceInit.instance.closeCamera.mainCamera.enabled = true;
		ScenceInit.instance.closeCamera.summonCamera.gameObject.SetActive (false);

		mainCamera.position = summonBeforeV3;
		mainCamera.rotation = summonBeforeQu;
		ScenceInit.instance.closeCamera.mainCamera.fieldOfView = ScenceInit.DEFAULT_MAIN_CAMERA_FOV;

		UpdateHpBarPos ();
		// HP bars come back only if the view's HP toggle is on.
		if (BattleView.ins != null && BattleView.ins.showHp.Value) {
			ScenceInit.instance.hpBarPanel.SetActive (true);
		}

		if (BattleView.ins != null) {
			BattleView.ins.ShowTop (true);
			BattleView.ins.showOrHide.SetActive (true);
		}
		HideTeam (true);
		isOver = false;
		// `isOver` is cleared before `ToWaitNext`, which applies the line's state and plays the
		// next line.
		ToWaitNext();
	}

	//突进前准备动画
	private void ReadyAttack (BattleLine bl)
	{
		Charactor chara = GetChara (bl.attacker);
		if (chara != null) {
			// Turning the object off and on restarts it even when it is already active.
			chara.readyAttackGo.SetActive (false);
			chara.readyAttackGo.SetActive (true); 
		}
	}

	//游戏结束
	public virtual IEnumerator GameOver ()
	{
		// Guide big step 0 skips all result handling and opens the battle dialogue straight away.
		if (UserInstance.Guider.IsBigStep (0)) {
			Time.timeScale = 1;
			BattleDialogueController bdc = new BattleDialogueController();
			BattleView.ins.live.isOver = true;
			UIManager.instance.NextMoudle (bdc);
		} else {
			foreach (var item in teams) {
				item.ClearBuff ();
			}
			isOver = true;
			ScenceInit.instance.hpBarPanel.SetActive (false);
			
			yield return new WaitForEndOfFrame ();
			BattleView.ins.ReSetSpeed (1);
			if (BattleInstance.instance.IsPVE ()) {
				if (bf.record.leftWin) {
					bool isShowDialogue = false;
					
					// A gate that already has stars skips the closing dialogue.
					if (ChapterHelper.FindGateStar (BattleInstance.instance.CURR_BATTLE_GATEID) > 0) {
						isShowDialogue = true;
					}

			
					Debug.LogError ("game Over");
					
					// Wave id 4 marks the talk shown after the final wave.
					GateTalkInfo ati = XmlSysConfig.GateTalkInfo.Find (a => a.gateId == BattleInstance.instance.CURR_BATTLE_GATEID && a.waveId == 4);
					if (ati != null && !isShowDialogue) {
						BattleDialogueController bdc = new BattleDialogueController();
						bdc.wave = 4;
						bdc.isHide = true;
						BattleView.ins.live.isOver = true;
						UIManager.instance.NextMoudle (bdc);
						
						// The victory closeup and result screen wait until the dialogue ends.
						bdc.onOver = () => {
							StartCoroutine (BattleVictory ());
						};
						
					} else {
						StartCoroutine (BattleVictory ());
					}
					// Effects are cleared at once, even when `BattleVictory` starts later from
					// `onOver`.
					ClearFxs ();
				} else {
					// A revive is offered only when the field allows it and the battle is PVE_WAR;
					// otherwise the failure screen opens.
					if (bf.revive && BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_WAR) {
						BattleView.ins.OpenRevive (GoOnRevive, GiveUpRevive);
					} else {
						GiveUpRevive ();
					}
				}
			} else if (BattleInstance.instance.IsPVP ()) {
				// End-of-battle statistics are built before the PVP result screen that presumably
				// shows them.
				GetBattleEndData ();
				ClearFxs ();
				if (bf.record.leftWin) {
					yield return StartCoroutine (CloseupWin ());
					UIManager.instance.NextMoudle (new BattleVictoryController ());
				} else {
					UIManager.instance.NextMoudle (new BattleFailController ());
				}
			} else if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.TEST) {
				if (bf.record.leftWin) {
					yield return StartCoroutine (CloseupWin ());
					UIManager.instance.NextMoudle (new BattleVictoryController ());
				} else {
					UIManager.instance.NextMoudle (new BattleFailController ());
				}
			}
		}
	}
	//胜利退出
	private IEnumerator BattleVictory ()
	{
		isOver = true;
		yield return StartCoroutine (CloseupWin ());
		BattleVictoryController fvCon = new BattleVictoryController ();
		// The result screen carries `bf.result`.
		fvCon.battleResult = bf.result;
		UIManager.instance.NextMoudle (fvCon);

	}
	public IEnumerator CloseupWin ()
	{
		CloseupWin closeup = new CloseupWin ();
		closeup.Closeup1 ();
		// Waits 1.5 s longer than the closeup's total time before the result screen opens.
		yield return new WaitForSeconds (closeup.TotalTime + 1.5f);
	}
	//执行单个攻击
	private bool PlaySingleAttack (BattleLine bl)
	{
		// Skills 900 and 901 use `Runner_Shift`, 1 `Runner_Attack`, 2 `Runner_OrdinaryTreat`, and
		// 3 adds nothing and returns false. Any other id gets `Runner_Skill`.
		if (bl.attacker.skillId == 900 || bl.attacker.skillId == 901) {
			Runner_Shift runner = gameObject.AddComponent<Runner_Shift> ();
			runner.battleLine = bl;
			runner.live = this;
			return true;
		}
		if (bl.attacker.skillId == 1) {
			Runner_Attack runner = gameObject.AddComponent<Runner_Attack> ();
			runner.battleLine = bl;
			runner.live = this;
			return true;
		}
		if (bl.attacker.skillId == 2) {
			Runner_OrdinaryTreat runner = gameObject.AddComponent<Runner_OrdinaryTreat> ();
			runner.battleLine = bl;
			runner.live = this;
			return true;
		}
		if (bl.attacker.skillId == 3) {
			return false;
		}
		Runner_Skill runner_skill = gameObject.AddComponent<Runner_Skill> ();
		runner_skill.battleLine = bl;
		runner_skill.live = this;
		return true;
	}
	//执行群攻
	private bool PlayTogetherAttack (BattleLine bl)
	{
		Runner_Together_Attack runner = gameObject.AddComponent<Runner_Together_Attack> ();
		runner.battleLine = bl;
		runner.live = this;
		return true;
	}

	//准备下一个
	private IEnumerator ClickNext ()
	{
		// After a short pause the round display is reset to 0, then the left team runs to the next
		// battle position.
		yield return new WaitForSeconds (0.1f);
		ReqBattle reqBattle = new ReqBattle ();
		reqBattle.SetContext (LateContext.GetDefault ());
	
		//清除
		if (BattleView.ins != null) {
			BattleView.ins.UpdateData (0);
		}
		StartCoroutine (MoveTeamToNext ());
	}
	//准备下一个
	public IEnumerator MoveTeamToNext ()
	{
		//摄像头移动
		Debug.LogError ("MoveTeamToNext bf.wave:" + bf.wave);
		// The team anchor moves to `battlePoss[bf.wave]`, so the field's wave number indexes the
		// scene positions.
		ScenePosField.Ins.teamPoss.transform.position = ScenePosField.Ins.battlePoss [bf.wave].position;
		teams [0].ClearBuff ();
		teams [0].ClearShift ();
		// The left team drops buffs and shifts and starts running while the camera tweens to the
		// new anchor over 1.5 s.
		teams [0].gameObject.AddComponent<TeamState_Run> ();
		ScenePosField.Ins.cameras.DOMove (ScenePosField.Ins.teamPoss.transform.position, 1.5f); 
		AudioPlay.GetInstance ().LoadEffectOnceWithAudioName ("battleCommon/Run", true);
		// The new enemy team is built while the tween runs; a further 1.5 s wait follows before it
		// enters.
		yield return StartCoroutine (CreatNext ());
		//创建下一波的怪物
		yield return new WaitForSeconds (1.5f);
		AudioPlay.GetInstance ().UnLoadAudioName ("battleCommon/Run");
		InitNextWave ();

	}
	private IEnumerator MoveOverCallBack ()
	{
		yield return new WaitForSeconds (1.7f);
		InitNextWave ();
	}
	//执行创建下一波的怪物
	private IEnumerator CreatNext ()
	{
		Debug.LogError ("创建下一波`````````````````````````````````" + bf.wave);
		// Old enemies are destroyed and their team is removed, so the next `CreatTeam` appends the
		// new team at index 1.
		foreach (var item in teams[1].charactors) {
			if (item != null && item.gameObject != null)
				Destroy (item.gameObject);
		}
		teams.Remove (teams [1]);
		Log.e ("currWave:" + currWave + "count:" + currPosInfo.right.Count);
		// `currWave` is one-based and not yet raised, so `right[currWave]` is the next wave's
		// formation; finishing wave 1 loads `right[1]`.
		yield return StartCoroutine (CreatTeam (1, currPosInfo.right [currWave]));
		teams [0].rivalTeam = teams [1];
		teams [1].rivalTeam = teams [0];
		if (BattleView.ins != null) {
			BattleView.ins.enemyHeadHp.ChangeChara (teams [1].charactors [0]);
		}
	}

	private void SaveGateOneAward (List<Award> list)
	{
		// Stores the awards in the result and saves the field under "gate1wave" plus the wave
		// number.
		bf.result.list = list;
		DbUtil.Save<BattleField> (bf, "gate1wave" + bf.wave);
	}

	//初始化下一波
	private void InitNextWave ()
	{
		for (int i = 0; i < teams[0].charactors.Count; i++) {
			Charactor chara = teams [0].charactors [i];

			// Left characters with no HP bar or zero HP are forced into a Die state without
			// effects before the new wave.
			if (chara.hpBarState == null || chara.hpBarState.CurrHp <= 0) {
				var die = chara.gameObject.AddComponent<CharactorState_Die> ();
				die.showDieFx = false;
			}

			if (chara.readyAttackGo != null) {
				chara.readyAttackGo.transform.position = chara.transform.position;
			}
			if (chara.readyShiftGo != null) {
				chara.readyShiftGo.transform.position = chara.transform.position;
			}
		}

		// `InitNextWaveOver` runs when the new enemy team finishes entering the stage.
		var tgos = teams [1].gameObject.AddComponent<TeamState_GoInStage> ();	
		tgos.TeamOver = InitNextWaveOver;
	}

	private void InitNextWaveOver (Team t)
	{
		currWave++;		//现在目标是第二波
		// Raising `currWave` first makes `IsBoss` and `GetRightPosInfo` describe the new wave
		// before `NextExecuter` checks for a boss.
		StartCoroutine (NextExecuter ());
		BattleView.ins.InitBattleAttr ();
	}
	private IEnumerator NextExecuter ()
	{
		yield return new WaitForSeconds (1f);
		// Boss closeup first, then the wave's dialogue if the gate has no stars, then summon
		// selection, which leads to `GetNextSummon`.
		yield return StartCoroutine (BossClose ());
		bool isShowDialogue = false;
		//查询该关卡三星评价后 播放评价，否则播放 对白
		if (ChapterHelper.FindGateStar (BattleInstance.instance.CURR_BATTLE_GATEID) > 0) {
			isShowDialogue = true;
		}

		yield return new WaitForSeconds (0.1f);
		GateTalkInfo ati = XmlSysConfig.GateTalkInfo.Find (a => a.gateId == BattleInstance.instance.CURR_BATTLE_GATEID && a.waveId == currWave);
		Log.e ("game next:" + currWave);
		if (ati != null && !isShowDialogue) {
			BattleDialogueController bdc = new BattleDialogueController();
			bdc.wave = currWave;
			BattleView.ins.live.isOver = true;
			UIManager.instance.NextMoudle (bdc);
			
			bdc.onOver = () => {
				BattleView.ins.OpenSummon (GetNextSummon);
			};
			
		} else {
			BattleView.ins.OpenSummon (GetNextSummon);
		}
	}
	//召唤成功并返回
	public virtual void GetNextSummon (int summonId)
	{
		currSummon = summonId;
		ReqBattle batt = new ReqBattle ();
		// Requests wave `bf.wave` + 1 with the chosen summon; the answer arrives in
		// `SetBattleField`.
		LiveRemoteContext context = new LiveRemoteContext (this, bf.wave + 1);
		batt.SetContext (context);
		batt.PveNext (SetBattleField, bf.progressId, bf.wave + 1, summonId);
	}


	public void SkipBattle ()
	{
		
		// Tweens and coroutines are stopped first so no running animation can apply state during
		// the skip.
		DOTween.KillAll (false);
		//销毁掉所有协程 防止单个攻击动画播放过程加速 导致要结算的时候
		StopAllCoroutines ();
		foreach (var item in teams) {
			foreach (var chara in item.charactors) {
				ClearChara (chara);
			}
		}

		// Every runner and skill cost component on this object is removed, so none can call back
		// into `OnScriptRunnOver`.
		var runners = this.gameObject.GetComponents<Runner> ();
		foreach (var runner in runners) {
			Destroy (runner);
		}

		var baseSkillCosts = this.gameObject.GetComponents<BaseSkillCost> ();
		foreach (var baseSkillCost in baseSkillCosts) {
			Destroy (baseSkillCost);
		}

		if (summonChara != null) {
			ClearChara (summonChara);
		}



		// Puts `roundIndex` past the record, so any later `Excute` takes the end-of-battle branch,
		// then ends the battle directly.
		roundIndex = bf.record.list.Count + 22;
		StartCoroutine (GameOver ());
	
	}
	//移除所有特效
	private static void ClearChara (Charactor chara)
	{
		// `GetComponent` returns a single state component, so only one `CharactorState` is
		// removed; event listeners are cleared as well.
		CharactorState cs = chara.gameObject.GetComponent<CharactorState> ();
		Charactor c = chara.gameObject.GetComponent<Charactor> ();
		c.eventListener.ClearAllEvent ();
		Destroy (cs);
	}


	private void ClickAddHp ()
	{
        Log.e("加血前");
		ReqBattle batt = new ReqBattle ();
		batt.SetContext (SimpleContext.GetDefault ());
		// Asks the server to heal between waves; `AddHpCallBack` receives the outcome.
		batt.PveWaveRecover (AddHpCallBack, bf.progressId);
	}

	private void AddHpCallBack (bool flag)
	{
        Log.e("加血：" + flag);
		// Only on success is each left character set to its full HP and returned to idle.
		if (flag) {
			foreach (var item in teams[0].charactors) {
				item.SetHp ((int)item.hpMax);
				item.gameObject.AddComponent<CharactorState_Idle> ();
			}
		}
	}

	//我不想继续复活啦
	public void GiveUpRevive ()
	{
		ClearFxs ();
		BattleFailController fvCon = new BattleFailController ();
		fvCon.battleResult = bf.result;
		UIManager.instance.NextMoudle (fvCon);
	
	}
	//我想继续复活
	public void GoOnRevive ()
	{
		ReqBattle battle = new ReqBattle ();
		// `RevieCreatTeam` receives the revived field.
		battle.PveRevive (RevieCreatTeam, bf.progressId);
	}
	//复活重新创建队伍
	private void RevieCreatTeam (BattleField bf)
	{
		// Records a 50-diamond spend for the revive.
		GlobalManager.instance.dataEyeController.DiamondLost(DataEyeController.ProduceSource.LevelsRevive, 50);

		BattleView.ins.revivePanel.SetActive (false);
		ScenceInit.instance.hpBarPanel.SetActive (true);
		BattleInstance.Field = bf;

		//刷新血量
		isOver = false;
		//查询总回合数
		totalRound = bf.record.list.GroupBy (a => a.round).Count ();
		AudioPlay.GetInstance ().LoadEffectOnceWithAudioName ("battleCommon/LoliShow", false);

		for (int i = 0; i < teams[0].charactors.Count; i++) {
			// Pairs characters and snapshots by index, so both lists must be in the same order and
			// have the same length.
			teams [0].charactors [i].ChangeHp (bf.left.attackerSnap [i].hpMax, true);

			GameObject fxPrefab = null;
			if (Global.BATTLE_FXS.TryGetValue ("fb_battle_enter", out fxPrefab)) {
				GameObject fx = Instantiate (fxPrefab, teams [0].charactors [i].transform.position, Quaternion.identity) as GameObject;
			}
			
			teams [0].charactors [i].gameObject.AddComponent<CharactorState_Idle> ();
		}
		teams [0].ClearBuff ();
		teams [0].ClearShift ();
		teams [1].ClearBuff ();
		teams [1].ClearShift ();
		
		teams [0].rivalTeam = teams [1];
		teams [1].rivalTeam = teams [0];
		
		this.bf = bf;
		//把轮数ID设置到0 然后重新执行
		roundIndex = 0;
		StartCoroutine (WaitNext ());
	}
	//输出当前回合战报
	public void ShowLog (BattleLine bl)
	{
		// Builds the line only when warning logging is on; it has no effect on the battle.
		if (Log.warn) {
			string logText = "当前是几回合：" + bl.round + "         当前出手次数：" + roundIndex + "          总回合数：" + totalRound + "\n";
			if (bl.attacker != null) {
				logText += "[BUFF";
				foreach (RoleBuffEffectSnap rbi in bl.attacker.buff) {
					logText += "(" + rbi.effectType + "|" + rbi.ups + "|" + rbi.downs + ")";
				}
				logText += "]";
				logText += bl.attacker.isAlive ? "" : "[挂了]";
				logText += bl.attacker.isLeft ? "左边的" : "右边的";
				logText += bl.attacker.roleId;
				logText += " HP={" + bl.attacker.hp + "} 怒气:" + bl.attacker.anger;
			
				if (bl.subAttacker != null && bl.subAttacker.Count > 0) {
					logText += " 协同 ";
					foreach (AttackerSnap subAttacker in bl.subAttacker) {
						if (subAttacker != null) {
							logText += "[BUFF";
							foreach (RoleBuffEffectSnap rbi in subAttacker.buff) {
								logText += "(" + rbi.effectType + "|" + rbi.ups + "|" + rbi.downs + ")";
							}
						}
						logText += "]";
						logText += subAttacker.isAlive ? "" : "[挂了]";
						logText += subAttacker.isLeft ? "左边的" : "右边的";
						logText += subAttacker.roleId;
						logText += " HP={" + subAttacker.hp + "}";
					}
				}
			
				logText += "  使用了技能【" + bl.attacker.skillId + "】 ，造成 ";
			}
			foreach (AttackEffect ae in bl.list) {
				logText += ae.defencerLeft ? "左边的" : "右边的";
				logText += ae.defenceRoleId;
				logText += "受到魔法ID=[" + ae.magicId + "]攻击";
				logText += "效果为[" + ae.attackType + "]";
				logText += "伤害为{";
				foreach (int i in ae.hp) {
					logText += i + ",";
				}
				logText += "}";
				logText += " ，  ";
			}

			logText += "  结果为： ";

			foreach (AttackerSnap defender in bl.defencers) {
				if (defender != null) {
					logText += "[BUFF";
					foreach (RoleBuffEffectSnap rbi in defender.buff) {
						logText += "(" + rbi.effectType + "|" + rbi.ups + "|" + rbi.downs + ")";
					}
				}
				logText += "]";
				logText += (defender.isLeft ? "左边的" : "右边的") + defender.roleId + ",";
			
				if (defender == null) {
					Debug.Log ("aks---------------------------------");
				}
			
				Charactor chara = GetChara (defender);
			
				if (chara == null) {
					Debug.Log ("chara is null --------------------------aks:" + defender.roleId);
				}
			
			
				logText += " 剩余血量： " + defender.hp;
				logText += "/" + GetChara (defender).hpMax;
				logText += " 活着： " + defender.isAlive;
				logText += " 怒气:" + defender.anger;
				logText += "是否受伤｛" + defender.isHurt + "｝";
			}

			foreach (AttackEffect ae in bl.list) {
				if (ae.attackType == 201) {
					print ("TYPE_PROTECT  ae.magicId:" + ae.magicId + "             ae.defenceRoleId:" + ae.defenceRoleId);
				}
			}
		
			Log.i (logText);
		}
	}
	//更新双方队伍血量和buff
	//updateType用于多个动作连起来的时候控制开关
	public void UpdateChara (BattleLine bl, Runner runner, bool isShowText=false, bool updateAnger=true)
	{
		// The lines write state in a fixed order. Attacker-less lines first apply raw HP deltas,
		// then the attacker's HP and buffs are set. Sub-attackers and defenders get buffs first,
		// then HP.
		if (bl.attacker == null) {
			foreach (AttackEffect ae in bl.list) {
				UpdateAttackEffect (ae);
			}
		}
	
		if (bl.attacker != null) {
			UpdateHp (bl.attacker, runner,updateAnger);
			UpdateCharaBuff (bl.attacker, isShowText);
		}
	
		foreach (AttackerSnap aks in bl.subAttacker) {
			UpdateCharaBuff (aks, isShowText);
			UpdateHp (aks, runner,updateAnger);
		}
	
		foreach (AttackerSnap aks in bl.defencers) {
			UpdateCharaBuff (aks, isShowText);
			UpdateHp (aks, runner,updateAnger);
		}
	}
	//更新血量
	public void UpdateHp (AttackerSnap aks, Runner runner, bool updateAnger=true)
	{
		Charactor chara = GetChara (aks);
		if (chara == null) {
			return;
		}
	
		// Dead characters get one Die state that keeps the runner. `Runner_Skill` is skipped here
		// and handles deaths itself.
		if (!aks.isAlive) {
			if (runner is Runner_Skill) {
				return;
			}
	
			var die = chara.gameObject.GetComponent<CharactorState_Die> ();
			if (die == null) {
				die = chara.gameObject.AddComponent<CharactorState_Die> ();
				die.runner = runner;
			}
		} else {
			AnimatorClipInfo[] infos = chara.animator.GetCurrentAnimatorClipInfo (0);
			// A living character still in the die clip has been revived, so it walks back to its
			// stage position.
			if (infos != null && infos.Length > 0 && infos [0].clip.name == AnimState.f_Die.ToString ()) {
				var state = chara.gameObject.AddComponent<CharactorState_MoveTo> ();
				state.toPos = chara.stagePosition.transform.position;
			}
		
			chara.SetHp (aks.hp);
			if (updateAnger) {
				// Anger arrives in hundredths; 150 becomes 1.5.
				chara.SetAnger (aks.anger / 100f);
			}
		}
	}
	//更新buff
	private void UpdateCharaBuff (AttackerSnap aks, bool isShowText)
	{
		Charactor chara = GetChara (aks);
		if (chara == null) {
			return;
		}
		chara.SetHp (aks.hp);
		List<RoleBuffEffectSnap> addList = null;
		List<RoleBuffEffectSnap> delList = null;
	
		string bufff = string.Empty;
		if (aks.buff != null && aks.buff.Count > 0) {
			foreach (var item in aks.buff) {
				bufff += item.effectType.ToString () + "    ";
			}
		}
	
	
		if (chara.roleBuffList != null && aks.buff != null) {
			// Only differences by effect type are applied, so unchanged buffs keep their current
			// visuals.
			UpdateBuff (chara.roleBuffList, aks.buff, out addList, out delList);
		}
		if (addList != null && addList.Count > 0) {
			foreach (var item in addList) {
				chara.AddBuff (item);
			}
		}
		if (delList != null && delList.Count > 0) {
			foreach (var item in delList) {
				chara.RemoveBuff (item);
			}
		}
	
	}

	private void UpdateAttackEffect (AttackEffect ae)
	{
		if (ae != null && ae.hp != null && ae.hp.Count > 0) {
			Charactor chara = GetChara (ae);
			if (chara != null) {
				// Only the first HP value of the effect is applied.
				chara.ChangeHp (ae.hp [0], true);

			}
		}
	}

	public void UpdateBuff (List<RoleBuffEffectSnap> oldeList, List<RoleBuffEffectSnap> newList, out List<RoleBuffEffectSnap> addOutList, out List<RoleBuffEffectSnap> delOutList)
	{
		List<RoleBuffEffectSnap> addList = new List<RoleBuffEffectSnap> ();
		List<RoleBuffEffectSnap> delList = new List<RoleBuffEffectSnap> ();
		// Set difference by `effectType`. Old {A, B} and new {B, C} give delete {A} and add {C}; B
		// stays even if its other fields changed. Two new entries of an absent type are both
		// added.
		for (int i = 0; i < oldeList.Count; i++) {
			var rbe = oldeList [i];

			var tempRbe = newList.Where (a => a != null && a.effectType == rbe.effectType).FirstOrDefault ();
			if (tempRbe == null) {
				delList.Add (rbe);
			}
		}
	
		for (int i = 0; i < newList.Count; i++) {
			var rbe = newList [i];

			var tempRbe = oldeList.Where (a => a != null && a.effectType == rbe.effectType).FirstOrDefault ();
			if (tempRbe == null) {
				addList.Add (rbe);
			}
		}
		addOutList = addList;
		delOutList = delList;
	}

	//更新血量UI位置
	public void UpdateHpBarPos ()
	{
		foreach (var item in teams) {
			foreach (var chara in item.charactors) {
				chara.UpdateTk2dUiPosition ();
			}
		}
	}
	//获取角色Chara
	public Charactor GetChara (AttackEffect ae)
	{
		// Looks up the defender of the effect, with guards for a missing team or character list.
		int teamIndex = ae.defencerLeft ? 0 : 1;
		if (teams == null || teams.Count <= teamIndex) {
			return null;
		}
		Team team = teams [teamIndex];
		if (team == null || team.charactors == null) {
			return null;
		}
		Charactor chara = team.charactors.Where (a => a != null && a.roleId == ae.defenceRoleId).FirstOrDefault ();
		return chara;
	}

	public Charactor GetChara (BattleTempTinyRole role)
	{
		if (role == null) {
			Debug.LogError (typeof(BattleTempTinyRole).Name + "is null");
			return null;
		}
		int teamIndex = role.isLeft ? 0 : 1;
		Team team = teams [teamIndex];
		// First character on the role's side with a matching `roleId`; null when none matches.
		Charactor chara = team.charactors.Where (a => a.roleId == role.roleId).FirstOrDefault ();
		return chara;
	}

	public Charactor GetChara (Attacker attacker)
	{
		if (attacker == null) {
			Debug.LogError (typeof(Attacker).Name + "is null");
			return null;
		}
		int teamIndex = attacker.isLeft ? 0 : 1;
		Team team = teams [teamIndex];
		Charactor chara = team.charactors.Where (a => a.roleId == attacker.roleId).FirstOrDefault ();
		return chara;
	}

	public Charactor GetChara (AttackerSnap aks)
	{
		if (aks == null) {
			Debug.LogError (typeof(AttackerSnap).Name + "is null");
			return null;
		}
		int teamIndex = aks.isLeft ? 0 : 1;
		Team team = teams [teamIndex];
		Charactor chara = team.charactors.Where (a => a.roleId == aks.roleId).FirstOrDefault ();
		return chara;
	}

	public Charactor GetChara (int modelId, bool isLeft)
	{
		int teamIndex = isLeft ? 0 : 1;
		Team team = teams [teamIndex];
		// Matches by model id, so with duplicate models the first character found wins.
		Charactor chara = team.charactors.Where (a => a.roleInfo.modelId == modelId).FirstOrDefault ();
		return chara;
	}

	public List<Charactor> GetChara (List<AttackerSnap> aklist)
	{
		List<Charactor> tempCharas = new List<Charactor> ();
		// Nulls are kept so that result index i belongs to `aklist[i]`.
		foreach (var item in aklist) {
			Charactor tempCharar = GetChara (item);
			tempCharas.Add (tempCharar);
		}
		return tempCharas;
	}
	//脚本播放完成
	public void OnScriptRunnOver ()
	{
		// Ends a played line: summon lines first tear down the summon, and all other lines advance
		// directly.
		if (IsSummon ()) {
			StartCoroutine (ExitSummon ());
		} else {
			ToWaitNext ();
		}
	}

	private void ToWaitNext()
	{
		// The final state of the finished line is applied once more before moving on, because
		// buffs can change while several scripts play.
		if (bf.record.list.Count > roundIndex) {
			UpdateChara (bf.record.list [roundIndex], null, false );
		}		
		
		//停一下，让玩家看到伤害数字
		roundIndex++;
		StartCoroutine (WaitNext ());
	} 
	//稍等一会
	IEnumerator WaitNext ()
	{
		// Waiting for the end of the frame breaks the recursion and lets the frame render before
		// the next line.
		yield return new WaitForEndOfFrame ();
		Excute ();
	}
	//重连
	public void Reconnection ()
	{
		// Sets the flag `SetBattleField` needs, then requests the current wave again with the last
		// summon.
		isConnectionBack = true;
		ReqBattle battle = new ReqBattle ();
		LiveRemoteContext context = new LiveRemoteContext (this, currWave);
		battle.SetContext (context);
		battle.PveNext (SetBattleField, BattleInstance.PosInfo.progressId, currWave, currSummon);
	}

	void Start ()
	{
	}

	public void GoInStage (Action action)
	{

		LiveState_GoInStage state;

		// PVP uses its own entry state unless guide step (0, 0) is active; `action` runs when
		// entry finishes.
		if (BattleInstance.instance.IsPVP () && !UserInstance.Guider.IsStep (0, 0)) {
			state = gameObject.AddComponent<LiveState_GoInStageOfPVP> ();
		} else {
			state = gameObject.AddComponent<LiveState_GoInStage> ();
		}

		state.LiveGoInStageOver = () => {
			if (action != null) {
				action ();
			}
		};
	}

	public void BeginBattle ()
	{
		StartCoroutine (Battle ());
	
	}
	//开始战斗
	private IEnumerator Battle ()
	{
		BattleView.ins.BeginBattle ();
		// Waits 2.5 s after the opening, plays the boss closeup if needed, then opens summon
		// selection, which leads to `GetSummon`.
		yield return new WaitForSeconds (2.5f);
		yield return StartCoroutine (BossClose ());
		yield return new WaitForEndOfFrame ();
		BattleView.ins.OpenSummon (GetSummon);
	}
	//召唤回调
	public virtual void GetSummon (int summonId)
	{
		currSummon = summonId;
		Debug.LogError ("-----" + UserInstance.Guider.BigStep + ":" + UserInstance.Guider.SmallStep);
		// The guide, test battles, replays and matches use the field already stored; other types
		// request wave 1 from the server.
		if (UserInstance.Guider.IsBigStep (0)) {
			SetBattleField (BattleInstance.Field);
		} else {
			switch (BattleInstance.instance.BATTLE_TYPE) {
			case RoleExecuteType.TEST:
				SetBattleField (BattleInstance.Field);
				break;
			case RoleExecuteType.PVP_REPLAY:
			case RoleExecuteType.PVP_PK_REPLAY:
			case RoleExecuteType.PVP_MATCH:
				SetBattleField (BattleInstance.Field);
				break;
			default:
				ReqBattle batt = new ReqBattle ();
				LiveRemoteContext context = new LiveRemoteContext (this, 1);
				batt.SetContext (context);
				batt.PveNext (SetBattleField, BattleInstance.PosInfo.progressId, 1, summonId);
				break;
			}
		}
	}
	//初始化战报执行针对连接释放的
	public void SetBattleField (BattleField bf)
	{
		//用于重复播放，下一波重新加载数据
		lock (o) {
            // Only a call made while `isConnectionBack` is true gets past the lock, and the flag
            // is cleared there, so a second delivery is dropped.
            if (!isConnectionBack)
            {
                return;
            }
            if (isConnectionBack)
            {
                isConnectionBack = false;
            }
			// A field whose wave is not above the last accepted wave is dropped; a second wave-2
			// field after wave 2 is ignored.
			if (currBattleFieldWave >= bf.wave) {
				return;
			}
		}
		
		currBattleFieldWave = bf.wave;
		
		currSummon = 0;
		// Optionally saves the field under "gate<id>wave<n>".
		if (Global.creatBattleData) {
			string battleFieldName = "gate" + BattleInstance.instance.CURR_BATTLE_GATEID + "wave" + bf.wave;
			DbUtil.Save<BattleField> (bf, battleFieldName);
		}
		Log.err ("--------bf.progressId:" + bf.progressId + "         bf.wave：" + bf.wave);
		// Playback restarts from the first line of the new record.
		roundIndex = 0;
		this.bf = bf;
		
		BattleInstance.Field = bf;
		BattleView.ins.InitHeadHpsWithBF ();
		totalRound = bf.record.list.GroupBy (a => a.round).Count ();

		// Battle and audio speed follow the player's saved speed.
		BattleView.ins.ReSetSpeed (UserInstance.instance.battleSpeed);
		AudioPlay.GetInstance ().ChangeAudioSpeed (UserInstance.instance.battleSpeed);
		BattleView.ins.SetButtonEnable(true);
		Excute ();
	}
	private IEnumerator BossClose ()
	{
		//如果位Boss开始镜头特写
		if (IsBoss) {
			BattleView.ins.beginBattle.SetActive (false);
			yield return new WaitForSeconds (0.5f);
			ScenePosField.Ins.cameras.eulerAngles = new Vector3(0,0,0);
			CloseupL8 closeup = new CloseupL8(teams[1].charactors [0]);
			closeup.Closeup1 ();
			yield return new WaitForSeconds (closeup.WaitOverTime);

			closeup.Closeup2 ();
			ScenceInit.instance.closeCamera.UnPlay ();
			ScenceInit.instance.currCamerPos = ScenceInit.instance.carmerPos2;
			CameraManager.Instance.MainCamera.transform.position = ScenceInit.instance.carmerPos2.transform.position;
			CameraManager.Instance.MainCamera.transform.rotation = ScenceInit.instance.carmerPos2.transform.rotation;
			UpdateHpBarPos ();
		}
		yield return null;
	}
	//获取战斗结束的数据
	public void GetBattleEndData ()
	{
		// Three entries per role, types 1 to 3. Three roles per side give 18 entries.
		Global.BATTLE_END_DATA = new List<BattleEndData> ();

		for (int i = 1; i<=3; i++) {
			AddBattleEndItem (i, BattleInstance.instance.BATTLE_FIELD.left.attackerSnap);

			AddBattleEndItem (i, BattleInstance.instance.BATTLE_FIELD.right.attackerSnap);
		}
		// Each call fills only its own type, chosen by magicId (1001 and 1002 go to type 3,
		// anything else to type 1).
		CountBattleEnd (3);
		CountBattleEnd (1);
	}

	private void GetHtredValue (List<HtredItem> list)
	{
		foreach (var item in list) {
			BattleHeadItem hi = item.GetComponent<BattleHeadItem> ();
            // Copies each head item's hatred value into the matching type 2 entry.
            BattleEndData tempData = Global.BATTLE_END_DATA.Where(a=>a.type == 2 && a.role.roleId == hi.Role.roleId && a.role.isLeft == hi.Role.isLeft).FirstOrDefault();
			if (tempData != null) {
				tempData.value = item.HtredValue;
			}
		}
	}

	private void AddBattleEndItem (int type, List<Attacker> list)
	{

		foreach (var item in list) {
			BattleEndData bed = new BattleEndData ();
			bed.role = new BattleTempTinyRole ();
			bed.role.tinyRole = item.roleInfo;
			bed.role.roleId = item.roleId;
			bed.role.isLeft = item.isLeft;
			bed.type = type;
			Global.BATTLE_END_DATA.Add (bed);
		}

	}

	private void CountBattleEnd (int type)
	{
		foreach (var item in BattleInstance.instance.BATTLE_FIELD.record.list) {
			foreach (var item2 in item.list) {
				// Credits the attacker of each effect.
				if (item2.magicId == 1001 || item2.magicId == 1002) {
					if (type == 3) {
						UpdateBattleValue (item2, 3);
					}
				} else if (type == 1) {
					UpdateBattleValue (item2, 1);
				}
			}
		}
	}

	private void UpdateBattleValue (AttackEffect ae, int type)
	{
		// Adds the absolute value of the summed HP changes: [-120, -30] adds 150, while [-100, 40]
		// adds 60.
		int hp = ae.hp.Sum ();
		var tempBed = Global.BATTLE_END_DATA.Where (a => a.type == type && a.role.roleId == ae.attackerRoleId && a.role.isLeft == ae.attackLeft).FirstOrDefault ();
		if (tempBed != null) {
			tempBed.value += Math.Abs (hp);
		}
	}

	public void ClearFxs ()
	{
		// Drops the effect cache, then frees caches, unused assets and audio.
		Global.BATTLE_FXS.Clear ();
		Unload ();
	}
	//卸载
	private void Unload ()
	{
		Global.cacheStrategry.AfterBattleFinish ();
		Resources.UnloadUnusedAssets ();
		ResInstance.instance.audios.ResRelease ();
		CreatImageNum.smallCache.Clear ();
	}

	//转动场景
	private bool isDown;
	private Vector3 mousePos;

	/// <summary>
	/// Click-drag rotates the camera rig about y, unless the wave is a boss wave or the battle is
	/// over.
	/// </summary>
	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			isDown = true;
			mousePos = Input.mousePosition;
		}
		if (Input.GetMouseButton (0) && isDown && !IsBoss && !isOver) {
			Vector3 tempV3 = mousePos - Input.mousePosition;
			mousePos = Input.mousePosition;
			// Horizontal drag maps to -0.2 degrees per pixel; a 10-pixel move right gives +2
			// degrees.
			float rotateY = tempV3.x * -1 * 0.2f;
		
		
		
			if ((ScenePosField.Ins.cameras.eulerAngles.y + rotateY) % 360 < 360) {
				// Rotation is applied only when the new angle modulo 360 stays above 290. From
				// 359, +2 gives 1, which is refused, so the view stays between 290 and 360.
				if ((ScenePosField.Ins.cameras.eulerAngles.y + rotateY) % 360 > 290) {
					ScenePosField.Ins.cameras.Rotate (new Vector3 (0, rotateY, 0));
					foreach (var item in teams) {
						foreach (var chara in item.charactors) {
							chara.UpdateTk2dUiPosition ();
						}
					}
				}
			}
			// If the angle still falls below 290, values under 140 count as wrapped past 360 and
			// snap to 359; the rest snap to 291.
			if (ScenePosField.Ins.cameras.eulerAngles.y < 290) {
				//镜头转走时，来回跳
				if (ScenePosField.Ins.cameras.eulerAngles.y % 360 < 140) {
					ScenePosField.Ins.cameras.eulerAngles = new Vector3 (0, 359, 0);
				} else {
					ScenePosField.Ins.cameras.eulerAngles = new Vector3 (0, 291, 0);
				}
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			isDown = false;
		}
	}

	#region 召唤兽摄像机信息

	/// <summary>
	/// A local camera position and Euler angles relative to a skill position.
	/// </summary>
	private class SummonCameraInfo
	{
		public Vector3 localPos;
		public Vector3 localAngel;
		
		public SummonCameraInfo (Vector3 pos, Vector3 angel)
		{
			localPos = pos;
			localAngel = angel;
		}
	}

	#endregion
}
