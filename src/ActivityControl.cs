/*
 * Describes one activity entry: its id, active flag, start and end times, name, description,
 * vorder and vtype, read and written in one fixed order. The constants give fixed int codes.
 */
using ConsoleApplication1;
using UnityEngine;

public class ActivityControl : Complex
{
    /// <summary>
    /// Codes 1 to 23 run without gaps, while the codes from 96 to 99 sit apart from them and are
    /// not declared in ascending order.
    /// </summary>
    public const int DAILY_SIGN_IN = 1;
    public const int LEVEL_AWARD = 2;
    public const int SEVEN_DAYS = 3;
    public const int HIGH_RANK_AWARDS = 4;
    public const int FESTIVAL_GIFT = 5;
    public const int WORLD_LOOT = 6;
    public const int VIP_BONUS = 7;
    public const int FIRST_CHARGE = 8;
    public const int TYPE_开服基金 = 9;
    public const int TYPE_全民福利 = 10;
    public const int TYPE_充值有礼 = 11;
    public const int TYPE_消费返利 = 12;
    public const int TYPE_充值福利 = 13;
    public const int TYPE_VIP福利 = 14;
    public const int TYPE_橙色角色 = 15;
    public const int TYPE_叶罗丽热度 = 16;
    public const int TYPE_掉落翻倍 = 17;
    public const int TYPE_节日活动 = 18;
    public const int TYPE_邀请奖励 = 19;
    public const int TYPE_充值回馈 = 20;
    public const int TYPE_充值登陆 = 21;
    public const int TYPE_仙境礼包 = 22;
    public const int TYPE_人间礼包 = 23;
    public const int TYPE_显示活动列表 = 98;
    public const int TYPE_显示激活码兑换 = 99;
    public const int TYPE_显示充值引导 = 97;
    public const int TYPE_话费充值开关 = 96;

    /// <summary>
    /// The SUB_TYPE values restart at 1 and so share numbers with the codes above; a value alone
    /// does not tell which set it came from.
    /// </summary>
    public const int SUB_TYPE_数量翻倍 = 1;
    public const int SUB_TYPE_机率翻倍 = 2;

    public int id;

    public bool isActive;

    public long startTime;

    public long endTime;

    public string name;

    public string description;

    public int vorder;

    public int vtype;

    public ActivityControl()
    {

    }

    public override void Read(ReceiveMsg rm)
    {
        id = rm.ReceiveInt();
        // A bool takes one byte and each long eight, so name begins 21 bytes after the start of
        // the record.
        isActive = rm.ReceiveBool();
        startTime = rm.ReceiveLong();
        endTime = rm.ReceiveLong();
        name = rm.ReceiveString();
        description = rm.ReceiveString();
        vorder = rm.ReceiveInt();
        vtype = rm.ReceiveInt();
    }

    public override void Write(Message msg)
    {
        msg.Send(id);
        msg.Send(isActive);
        msg.Send(startTime);
        msg.Send(endTime);
        msg.Send(name);
        msg.Send(description);
        msg.Send(vorder);
        msg.Send(vtype);
    }
}
