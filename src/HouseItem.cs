/*
 * Describes one house item as a flat record of Int32 values and strings, which Read takes from a
 * ReceiveMsg and Write puts to a Message in the same order. Many neighbouring fields share a type,
 * so a swap on one side alone would not fail; it would hand strings or numbers to the wrong
 * fields.
 */
using System;


    public class HouseItem : ConsoleApplication1.Complex
    {
        public Int32 id;
        public string name;
        public Int32 category;
        public Int32 type;
        public string typeDesc;
        public string suit;
        public string description;
        public Int32 face;
        public Int32 length;
        public Int32 width;
        public Int32 slot;
        /// <summary>
        /// pointsInfo, modelId, texture and showPos are text fields, not numbers, and are passed on
        /// exactly as received.
        /// </summary>
        public string pointsInfo;
        public string modelId;
        public string texture;
        public string showPos;
        public Int32 showZoom;
        /// <summary>
        /// The three source pairs follow showZoom in the order from1, fromModule1, from2,
        /// fromModule2, from3, fromModule3, with the name before the module in each pair.
        /// </summary>
        public string from1;
        public string fromModule1;
        public string from2;
        public string fromModule2;
        public string from3;
        public string fromModule3;
        public Int32 materialType;
        public Int32 isShow;
        public HouseItem() { }
        public override void Read(ReceiveMsg rm)
        {
            this.id = rm.ReceiveInt();
            this.name = rm.ReceiveString();
            this.category = rm.ReceiveInt();
            this.type = rm.ReceiveInt();
            this.typeDesc = rm.ReceiveString();
            this.suit = rm.ReceiveString();
            this.description = rm.ReceiveString();
            this.face = rm.ReceiveInt();
            this.length = rm.ReceiveInt();
            this.width = rm.ReceiveInt();
            this.slot = rm.ReceiveInt();
            this.pointsInfo = rm.ReceiveString();
            this.modelId = rm.ReceiveString();
            this.texture = rm.ReceiveString();
            this.showPos = rm.ReceiveString();
            this.showZoom = rm.ReceiveInt();
            this.from1 = rm.ReceiveString();
            this.fromModule1 = rm.ReceiveString();
            this.from2 = rm.ReceiveString();
            this.fromModule2 = rm.ReceiveString();
            this.from3 = rm.ReceiveString();
            this.fromModule3 = rm.ReceiveString();
            this.materialType = rm.ReceiveInt();
            // isShow is the only field sent as a single byte: ReceiveByte here and a Byte cast in
            // Write. The cast keeps only the low 8 bits, so 256 would be sent as 0.
            this.isShow = rm.ReceiveByte();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.id);
            msg.Send(this.name);
            msg.Send(this.category);
            msg.Send(this.type);
            msg.Send(this.typeDesc);
            msg.Send(this.suit);
            msg.Send(this.description);
            msg.Send(this.face);
            msg.Send(this.length);
            msg.Send(this.width);
            msg.Send(this.slot);
            msg.Send(this.pointsInfo);
            msg.Send(this.modelId);
            msg.Send(this.texture);
            msg.Send(this.showPos);
            msg.Send(this.showZoom);
            msg.Send(this.from1);
            msg.Send(this.fromModule1);
            msg.Send(this.from2);
            msg.Send(this.fromModule2);
            msg.Send(this.from3);
            msg.Send(this.fromModule3);
            msg.Send(this.materialType);
            msg.Send((Byte)this.isShow);
        }
    }
