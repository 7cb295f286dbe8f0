using System.Collections.Generic;
using ConsoleApplication1;

/// <summary>
/// 竞技场历史记录
/// </summary>
public class PvpRecord : Complex
{
    /// <summary>
    /// 进攻
    /// </summary>
    public const int TYPE_ATTACK = 10;
    /// <summary>
    /// 防御
    /// </summary>
    public const int TYPE_DEFEND = 20;
    /// <summary>
    /// 竞技场
    /// </summary>
    public const int TYPE_ARENA_ATTACK = 100;
    /// <summary>
    /// 竞技场
    /// </summary>
    public const int TYPE_ARENA_DEFEND = 200;

    /// <summary>
    /// 无法报仇
    /// </summary>
    public const int CANNOT_REVENGE = 0;
    /// <summary>
    /// 可以报仇
    /// </summary>
    public const int CAN_REVENGE = 1;
    /// <summary>
    /// 已经报仇
    /// </summary>
    public const int ALEADY_REVENGE = 2;

    /// <summary>
    /// 进攻失败
    /// </summary>
    public const int RESULT_LOSE = 0;
    /// <summary>
    /// 进攻胜利/防御失败
    /// </summary>
    public const int RESULT_WIN = 1;
    /// <summary>
    /// 防御成功
    /// </summary>
    public const int RESULT_GUARD = 2;

    /// <summary>
    /// Possible values of buff; see the buff field for meaning.
    /// </summary>
    public const int BUFF_NIL = 0;
    public const int BUFF_1 = 1;
    public const int BUFF_2 = 2;


    /// <summary>
    /// 记录id
    /// </summary>
    public int id;
    /// <summary>
    /// 进攻玩家id
    /// </summary>
    public long attackId;
    /// <summary>
    /// 防守玩家id
    /// </summary>
    public long defendId;
    /// <summary>
    /// 敌人头像
    /// </summary>
    public int head;
    /// <summary>
    ///  敌人名字
    /// </summary>
    public string name;
    /// <summary>
    ///  敌人级别
    /// </summary>
    public int level;
    /// <summary>
    ///  10 进攻 20 防守
    /// </summary>
    public int type;
    /// <summary>
    ///  0 失败 1 成功
    /// </summary>
    public int result;
    /// <summary>
    /// 报仇 0 无法报仇 1 可以报仇 2 已经报仇
    /// </summary>
    public int revenge;
    /// <summary>
    /// 0 地带 1 主场
    /// 排除冲突，进攻战场Id 原先用0表示错误值
    /// </summary>
    public int buff;
    /// <summary>
    /// 战报ID
    /// </summary>
    public long battleRecordId;
    /// <summary>
    /// 奖励
    /// </summary>
    public List<Award> awardlist;
    /// <summary>
    /// 创建时间
    /// </summary>
    public long createTime;
    /// <summary>
    /// 进攻方是否读过
    /// </summary>
    public bool isAttackerRead;
    /// <summary>
    /// 防守方是否读过
    /// </summary>
    public bool isDefenderRead;
    /// <summary>
    /// 数据
    /// </summary>
    public string extra;

    public PvpRecord()
    {

    }

    /// <summary>
    /// Order and widths must match Write exactly; a mismatch misaligns every later field in the
    /// message.
    /// </summary>
    public override void Read(ReceiveMsg rm)
    {
        id = rm.ReceiveInt();
        attackId = rm.ReceiveLong();
        defendId = rm.ReceiveLong();
        head = rm.ReceiveInt();
        name = rm.ReceiveString();
        level = rm.ReceiveInt();
        type = rm.ReceiveInt();
        // result, revenge and buff each take one byte on the wire, unlike the int fields around
        // them.
        result = rm.ReceiveByte();
        revenge = rm.ReceiveByte();
        buff = rm.ReceiveByte();
        battleRecordId = rm.ReceiveLong();
        // The list element type must be Award, or the cast to List<Award> fails.
        awardlist = (List<Award>)(object)rm.ReceiveList(typeof(Award));
        createTime = rm.ReceiveLong();
        isAttackerRead = rm.ReceiveBool();
        isDefenderRead = rm.ReceiveBool();
        // extra is read last, so new fields are only safe to add after it on both sides.
        extra = rm.ReceiveString();
    }

    public override void Write(Message msg)
    {
        msg.Send(id);
        msg.Send(attackId);
        msg.Send(defendId);
        msg.Send(head);
        msg.Send(name);
        msg.Send(level);
        msg.Send(type);
        // The byte casts keep only the low 8 bits, so result, revenge and buff must stay within 0
        // to 255 to round-trip.
        msg.Send((byte)result);
        msg.Send((byte)revenge);
        msg.Send((byte)buff);
        msg.Send(battleRecordId);
        // Written with the same list encoding that ReceiveList reads back in Read.
        msg.Send(awardlist);
        msg.Send(createTime);
        msg.Send(isAttackerRead);
        msg.Send(isDefenderRead);
        msg.Send(extra);
    }
}
