/*
 * A role's level and experience before and after a level-up, moved as roleId, the old level, exp
 * and full exp, the new three, then rebirth. Read and Write keep that order and the same widths,
 * so the old and new values line up on both sides.
 */
using System;


    /// <summary>
    /// 角色升级时的升级信息组合
    /// </summary>
    public class LevelAndExp : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 玩家上场阵型的角色ID
        /// </summary>
        public Int32 roleId;
        /// <summary>
        /// 升级前等级
        /// </summary>
        public Int32 oldLevel;
        /// <summary>
        /// 升级前经验
        /// </summary>
        public Int32 oldExp;
        /// <summary>
        /// 升级前满经验
        /// </summary>
        public Int32 oldFullExp;
        /// <summary>
        /// 升级后等级
        /// </summary>
        public Int32 newLevel;
        /// <summary>
        /// 升级后经验
        /// </summary>
        public Int32 newExp;
        /// <summary>
        /// 升级后满经验
        /// </summary>
        public Int32 newFullExp;
        /// <summary>
        /// 当前转生等级
        /// </summary>
        public Int32 rebirth;
        public LevelAndExp() { }
        public override void Read(ReceiveMsg rm)
        {
            // roleId goes as a short, and both levels and rebirth go as a Byte. The casts in Write
            // keep only the low 16 and low 8 bits, so a level of 260 would be sent as 4. The exp
            // fields stay full Int32.
            this.roleId = rm.ReceiveShort();
            this.oldLevel = rm.ReceiveByte();
            this.oldExp = rm.ReceiveInt();
            this.oldFullExp = rm.ReceiveInt();
            this.newLevel = rm.ReceiveByte();
            this.newExp = rm.ReceiveInt();
            this.newFullExp = rm.ReceiveInt();
            this.rebirth = rm.ReceiveByte();
        }
        public override void Write(Message msg)
        {
            msg.Send((short)this.roleId);
            msg.Send((Byte)this.oldLevel);
            msg.Send(this.oldExp);
            msg.Send(this.oldFullExp);
            msg.Send((Byte)this.newLevel);
            msg.Send(this.newExp);
            msg.Send(this.newFullExp);
            msg.Send((Byte)this.rebirth);
        }
    }
