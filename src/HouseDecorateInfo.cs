/*
 * Lists the DollHouseItem entries placed in one house, keyed by addressId and houseId. The two
 * Int32 ids travel first, then the list, with each element handled by its own Read and Write.
 */
using System;
using System.Collections.Generic;


    public class HouseDecorateInfo : ConsoleApplication1.Complex
    {
        public Int32 addressId;
        public Int32 houseId;
        public List<DollHouseItem > items;
        public HouseDecorateInfo() { }
        public override void Read(ReceiveMsg rm)
        {
            this.addressId = rm.ReceiveInt();
            this.houseId = rm.ReceiveInt();
            this.items = rm.ReceiveList(typeof(DollHouseItem)) as List<DollHouseItem>;
        }
        public override void Write(Message msg)
        {
            msg.Send(this.addressId);
            msg.Send(this.houseId);
            msg.Send(this.items);
        }
    }
