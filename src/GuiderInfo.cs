/*
 * One step of the new-player guide, moved over the message stream field by field. Read fills it
 * from a ReceiveMsg and Write sends it to a Message in exactly the same order. The three ids come
 * first, then the click and box positions with the box text, then the flags, style, next step,
 * wait time and decoration. Every field except decorate travels at full Int32, string or bool
 * width.
 */
using System;


        /// <summary>
        /// 新手引导
        /// </summary>
    public class GuiderInfo : ConsoleApplication1.Complex
    {
            /// <summary>
            /// 指引组
            /// </summary>
            public Int32 bigid;
            /// <summary>
            /// 指引顺序
            /// </summary>
            public Int32 smallid;
            /// <summary>
            /// 指引流程
            /// </summary>
            public Int32 tinyId;
            /// <summary>
            /// 叹号点击位置
            /// </summary>
            public Int32 clickX;
            /// <summary>
            /// The vertical partner of clickX, sent right after it as an Int32.
            /// </summary>
            public Int32 clickY;
            /// <summary>
            /// Kept as a string rather than a number, and read between the click coordinates and
            /// the box coordinates.
            /// </summary>
            public string clickRotation;
            /// <summary>
            /// 指引框位置
            /// </summary>
            public Int32 guiderX;
            /// <summary>
            /// The vertical partner of guiderX.
            /// </summary>
            public Int32 guiderY;
            /// <summary>
            /// 指引框内容
            /// </summary>
            public string guiderText;
            /// <summary>
            /// 是否任意点击
            /// </summary>
            public bool arbitrary;
            /// <summary>
            /// 是否关键步骤
            /// </summary>
            public bool isKey;
            /// <summary>
            /// 指引框左右镜像
            /// </summary>
            public bool isInversion;
            /// <summary>
            /// 指引框样式(左上左中左下右上右中右下)
            /// </summary>
            public Int32 gravity;
            /// <summary>
            /// 下一步动作:destroy|share
            /// </summary>
            public string nextStep;
            /// <summary>
            /// 动作时间(秒)
            /// </summary>
            public Int32 waitTime;
            /// <summary>
            /// 游戏装饰
            /// </summary>
            public Int32 decorate;
        public GuiderInfo() { }
        public override void Read(ReceiveMsg rm)
        {
            this.bigid = rm.ReceiveInt();
            this.smallid = rm.ReceiveInt();
            this.tinyId = rm.ReceiveInt();
            this.clickX = rm.ReceiveInt();
            this.clickY = rm.ReceiveInt();
            this.clickRotation = rm.ReceiveString();
            this.guiderX = rm.ReceiveInt();
            this.guiderY = rm.ReceiveInt();
            this.guiderText = rm.ReceiveString();
            // The three bools are read in the fixed order arbitrary, isKey, isInversion. Because
            // all three share one type, swapping two would exchange their values without any
            // error.
            this.arbitrary = rm.ReceiveBool();
            this.isKey = rm.ReceiveBool();
            this.isInversion = rm.ReceiveBool();
            this.gravity = rm.ReceiveInt();
            this.nextStep = rm.ReceiveString();
            this.waitTime = rm.ReceiveInt();
            // decorate is the only field sent as a single byte: ReceiveByte here and a Byte cast
            // in Write. The cast keeps only the low 8 bits, so 257 would come back as 1.
            this.decorate = rm.ReceiveByte();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.bigid);
            msg.Send(this.smallid);
            msg.Send(this.tinyId);
            msg.Send(this.clickX);
            msg.Send(this.clickY);
            msg.Send(this.clickRotation);
            msg.Send(this.guiderX);
            msg.Send(this.guiderY);
            msg.Send(this.guiderText);
            msg.Send(this.arbitrary);
            msg.Send(this.isKey);
            msg.Send(this.isInversion);
            msg.Send(this.gravity);
            msg.Send(this.nextStep);
            msg.Send(this.waitTime);
            msg.Send((Byte)this.decorate);
        }
    }
