/*
 * Plays a clear-buff skill. The dispatcher, chosen by sc.attackTeamIndex and sc.dispatcherIndex,
 * plays a CharactorState_Skill. OnSkillDispatch attaches an effect to each receiver and returns it
 * to idle. Switch adds a move-back after the skill and ends the run when that move-back reports.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 清除buff类，播放 skillC动作，回掉，设置charactor状态
/// </summary>
public class Runner_Clear : Runner
{
    //dispatcher 释放者，dispatcherReciver 被清除buff者
    public Script_Clear sc;
    private Charactor dispatcher;
    private List<Charactor> recivers;
    private CharactorState_Skill chss;
    private CharactorState_MoveBack chsmb;
    private void Start()
    {
        dispatcher = live.teams[sc.attackTeamIndex].charactors[sc.dispatcherIndex];
        recivers = new List<Charactor>();
        for(int i=0;i< sc.reciverIndex.Count;i++)
        {
            // Receivers are taken from the same team as the dispatcher.
            Charactor ch = live.teams[sc.attackTeamIndex].charactors[sc.reciverIndex[i]];
            recivers.Add(ch);
        }
        chss = dispatcher.gameObject.AddComponent<CharactorState_Skill>();
        chss.attackState = sc.state;
        chss.runner = this;
    }
    /// <summary>
    /// 释放buff技能开始
    /// </summary>
    /// <param name="ch"></param>
    /// <param name="chState"></param>
    public void OnSkillDispatch(Charactor ch, CharactorState chState)
    {
        for (int i = 0; i < recivers.Count; i++)
        {
            Charactor reciver = recivers[i];
            //盲目的处理，特效被当成子物体会引起各种问题，只能在运行时用脚本销毁
            GameObject effect = null;
            // The effect is loaded by prefab name, placed at the receiver and parented to it so it
            // follows the receiver.
            GameTool.LoadPrefabAsGameObject(ref effect, "cfx_addHp", null);
            effect.transform.position = reciver.transform.position;
            effect.transform.parent = reciver.transform;
            reciver.gameObject.AddComponent<CharactorState_Idle>();
            switch (sc.clearType)
            {
                case SkillType.clearChaos:
                    break;
                case SkillType.clearFreeze:
                    break;
                case SkillType.clearPoison:
                    break;
            }
        }
    }
    public override void Switch(Charactor ch, CharactorState chState)
    {
        // Overrides Switch directly, so these reports bypass the lock and the base LockSwitch.
        if (ch == dispatcher)
        {
            if (chState == chss)
            {
                chsmb = ch.gameObject.AddComponent<CharactorState_MoveBack>();
                chsmb.runner = this;
            }
            else if (chState == chsmb)
            {
                CallRunOver();
            }
        }
    }
}
