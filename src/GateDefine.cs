/*
 * Describes one gate and moves it across the message stream. Read pulls each field from a
 * ReceiveMsg and Write pushes them to a Message, nesting two GateLoot records and a list of Int32
 * values. Both methods must keep the same field order and the same width per field, or every later
 * field is misread.
 */
using System;
using System.Collections.Generic;


    /// <summary>
    /// 关卡
    /// 对应客户端GateDefine.as类
    /// </summary>
    public class GateDefine : ConsoleApplication1.Complex
    {
        public Int32 gateId;
        public Int32 chapterId;
        public Int32 sectionId;
        public Int32 innerId;
        public Int32 doorType;
        public Int32 level;
        public Int32 normalPrefix;
        public Int32 elitePrefix;
        public string sectionName;
        public string name;
        public string description;
        public GateLoot normal;
        public GateLoot elite;
        public Int32 sectionMaxGateId;
        public Int32 rebirth;
        public Int32 posX;
        public Int32 posY;
        public string fightScence;
        public string scenceSound;
        public List<Int32 > canDropPet;
        public GateDefine() { }
        public override void Read(ReceiveMsg rm)
        {
            this.gateId = rm.ReceiveInt();
            // Widths vary by field. chapterId, innerId, level and rebirth go through ReceiveByte
            // and a Byte cast. sectionId, sectionMaxGateId, posX and posY go through ReceiveShort
            // and a short cast. The rest stay full Int32 or strings.
            this.chapterId = rm.ReceiveByte();
            this.sectionId = rm.ReceiveShort();
            this.innerId = rm.ReceiveByte();
            this.doorType = rm.ReceiveInt();
            this.level = rm.ReceiveByte();
            this.normalPrefix = rm.ReceiveInt();
            this.elitePrefix = rm.ReceiveInt();
            this.sectionName = rm.ReceiveString();
            this.name = rm.ReceiveString();
            this.description = rm.ReceiveString();
            // Each GateLoot is read by its own Read at this point, so normal and elite arrive back
            // to back. The as cast leaves the field null if ReceiveObj returns another type.
            this.normal = rm.ReceiveObj(typeof(GateLoot)) as GateLoot;
            this.elite = rm.ReceiveObj(typeof(GateLoot)) as GateLoot;
            this.sectionMaxGateId = rm.ReceiveShort();
            this.rebirth = rm.ReceiveByte();
            this.posX = rm.ReceiveShort();
            this.posY = rm.ReceiveShort();
            this.fightScence = rm.ReceiveString();
            this.scenceSound = rm.ReceiveString();
            this.canDropPet = rm.ReceiveList(typeof(Int32)) as List<Int32>;
        }
        public override void Write(Message msg)
        {
            msg.Send(this.gateId);
            msg.Send((Byte)this.chapterId);
            msg.Send((short)this.sectionId);
            msg.Send((Byte)this.innerId);
            msg.Send(this.doorType);
            msg.Send((Byte)this.level);
            msg.Send(this.normalPrefix);
            msg.Send(this.elitePrefix);
            msg.Send(this.sectionName);
            msg.Send(this.name);
            msg.Send(this.description);
            msg.Send(this.normal);
            msg.Send(this.elite);
            msg.Send((short)this.sectionMaxGateId);
            msg.Send((Byte)this.rebirth);
            // The short casts keep only the low 16 bits, so a posX of 40000 would arrive as
            // -25536.
            msg.Send((short)this.posX);
            msg.Send((short)this.posY);
            msg.Send(this.fightScence);
            msg.Send(this.scenceSound);
            msg.Send(this.canDropPet);
        }
    }
