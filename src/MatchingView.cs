/*
 * Builds NGUI panels and list items for a Unity game: an award cell, the daily quiz screen with
 * its reward list and rank rows, quiz option cells, and arena record, shop and head cells. In the
 * quiz, AnswerQuestionView.InitView asks the server for the player's daily state, and UpdateState
 * then fills the rank area and picks one of four screens from the state code. Clicking an option
 * sends a 1-based index to the server, and the answer callback marks the result and animates the
 * gold total. Next then fetches the following question until the last one or the countdown moves
 * to the end screens. The isAnswer flag controls both option clicks and Next, and the question
 * dictionary is built lazily from XmlSysConfig.QuestionList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Fills one award cell with its icon, name, count, obtained marker and a press tooltip, all from a
/// single Award.
/// </summary>
public class DiamondItem : MonoBehaviour
{
    public UITexture texture_icon;
    public UILabel label_cnt;
    public UILabel label_name;
    public GameObject obj_get;
    public UISprite sprite_debir;
    /// <summary>
    /// The tooltip key is built as fix plus a suffix. fix starts as the icon name from
    /// ChapterHelper.AwardToImg and the suffix starts as ",1". Type 11 changes the suffix to ",2",
    /// type 8 changes it to ",0", and item type 4 changes fix again after the switch.
    /// </summary>
    public void InitData(Award award)
    {
        int itemid = award.itemId;
        string pre = "Icos/Props/";
        string fix = ChapterHelper.AwardToImg(award);
        pre += fix;
        this.texture_icon.mainTextureLater = pre;
        // This lookup uses the raw itemId; type 8 replaces it with a lookup of the rounded id
        // below.
        ItemBase item = Global.GetItemBaseById(itemid);
        string name = ",1";
        switch (award.type)
        {
            case 11:
                name = ",2";
                // For type 11 the tooltip key is the raw item id, not the image name.
                fix = itemid + "";
                texture_icon.mainTextureLater = "Icos/BigHeadIco/" + ChapterHelper.AwardToImg(award);
                PetConfig pc = XmlSysConfig.PetConfig.Find(a => a.id == itemid);
                if (pc != null)
                {
                    this.label_name.text = pc.name;
                }
                break;
            case 8:
                // The id is rounded down to a multiple of ten, so 12345 becomes 12340. The label
                // keeps only the text before the first separator match in the item name.
                itemid = (award.itemId / 10) * 10;
                item = Global.GetItemBaseById((award.itemId / 10) * 10);
                if (item != null&&item.name!=null)
                {
                    string[] arry = item.name.Split(new string[] {"名片" }, System.StringSplitOptions.None);
                    this.label_name.text = arry[0];
                }
                name = ",0";
                break;
            case 12:
                this.label_name.text = "友情勋章";
                break;
            case 13:
                this.label_name.text = "令牌";
                break;
            case 5:
                this.label_name.text = "苹果币";
                break;
            case 2:
                this.label_name.text = "钻石";
                break;
            case 3:
                this.label_name.text = "金币";
                break;
            case 4:
                this.label_name.text = "体力";
                break;
            // For other types the item's own name is used; if the item is not found, the label
            // keeps its previous text.
            default:
                if (item != null)
                {
                    this.label_name.text = item.name;
                }
                break;
        }
        label_cnt.text =string.Empty;
        // The count is shown as an absolute value, and a negative num marks the award as already
        // obtained. For example, -5 shows the count for 5, turns on obj_get and switches the
        // background to "items2 panel".
        if (Mathf.Abs(award.num) >=1)
        {
            label_cnt.text = "X" + ChapterHelper.GetStringContentByNum(Mathf.Abs(award.num));
        }
        obj_get.SetActive(award.num<0);
        gameObject.GetComponent<UISprite>().spriteName = award.num < 0 ?"items2 panel":"items panel" ;
        // Item type 4 gets a badge named "p" plus the last digit of the item id, so id 3107 gives
        // "p7". The tooltip key then goes back to the raw award id.
        if (item != null && item.itemType == 4)
        {
            string str = item.id.ToString();
            sprite_debir.spriteName = "p" + str[str.Length - 1];
            sprite_debir.gameObject.SetActive(true);
            fix = award.itemId + "";
        }
        // The press handler receives the parameter string built above.
        UIEventListener.Get(this.gameObject).onPress = GlobalManager.instance.commTipsController.Show;
        UIEventListener.Get(this.gameObject).parameter = fix + name;

    }
}
/// <summary>
/// Ties the award-list prefab path to AnswerQuestionAwardView.
/// </summary>
[PrefabAttr("AnswerQuestion/Prefab_AnswerQuestionAward")]
[NoStaticTop]
public class AnswerQuestionAwardController : EasyBaseController<AnswerQuestionAwardView>
{
    public AnswerQuestionAwardController() { }
}
/// <summary>
/// One reward row: a title label plus a fixed set of prefab PropItem slots that are filled in
/// order.
/// </summary>
public class AnswerQuestionAwardItem : MonoBehaviour
{
    public UILabel titleLabel;

    public List<PropItem> awards;
    
    public void setItem(string text, List<Award> awardList)
    {
        titleLabel.text = text;
        SetPanel(awardList);
    }

    /// <summary>
    /// Fills slot i with award i and binds its click. The list must not be longer than awards, or
    /// the indexer throws. Slots past the list's end keep their prefab active state.
    /// </summary>
    void SetPanel(List<Award> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            awards[i].InitTexture(list[i]);

            DataHelper.BindOnClickItem(list[i], awards[i].gameObject);
            awards[i].gameObject.SetActive(true);
        }
    }

}
/// <summary>
/// Requests the reward configuration on open and builds one AnswerQuestionAwardItem row per pack,
/// in a rank grid and a normal grid.
/// </summary>
public class AnswerQuestionAwardView : EasyBaseView<AnswerQuestionAwardController>
{
    #region Variable Define

    public GameObject awardItem;
    public GameObject gridRank;
    public GameObject gridNormal;
    //数据请求
    private ReqDailyQuestion request = new ReqDailyQuestion();

    #endregion

    #region Implemented IMoudleViewImpl

    public override void InitView()
    {
	    // The request calls back once with both the rank packs and the normal packs.
	    request.GetAwardConfig(SetAwardList);
    }

    #endregion

    #region Util Method

    private void SetAwardList(List<AwardPack> rankList , List<AwardPack> normalList)
    {
	    SetRankAwardList(rankList);
	    SetNormalAwardList(normalList);
    }

    private void SetRankAwardList(List<AwardPack> rankList)
    {
	    var sortList = rankList.OrderBy(i => i.id);
	    // Rows are created in the order received, and the title takes rank i+1 as a numeral word
	    // from getWord.
	    for (var i = 0; i < rankList.Count; i++)
	    {
		    Debug.Log("id=" + rankList[i].id + ",name=" + rankList[i].name + ",extra=" + rankList[i].extra + ",status=" + rankList[i].status);
		    GameObject go = NGUITools.AddChild(gridRank, awardItem);
		    go.gameObject.SetActive(true);
		    go.GetComponent<AnswerQuestionAwardItem>().setItem("每日排行第"+ getWord(i+1), rankList[i].awards);
	    }
	    // Setting repositionNow makes the UIGrid lay out the rows just added.
	    gridRank.GetComponent<UIGrid>().repositionNow = true;
    }  
    
    
    private void SetNormalAwardList(List<AwardPack> normalList)
    {
	    var sortList = normalList.OrderBy(i => i.id);
	    // The loop runs backwards, so the last pack becomes the first child. Each title uses the
	    // pack id as the number of correct answers.
	    for (var i = normalList.Count-1; i >= 0; i--)
	    {
		    GameObject go = NGUITools.AddChild(gridNormal, awardItem);
		    go.gameObject.SetActive(true);
		    go.GetComponent<AnswerQuestionAwardItem>().setItem("答对"+ normalList[i].id+"题", normalList[i].awards);
	    }
	    gridNormal.GetComponent<UIGrid>().repositionNow=true;
    }
    
    /// <summary>
    /// Maps 0–9 to numeral characters, so 3 gives the fourth entry. Values of 10 or more give an
    /// empty string, and a negative value throws.
    /// </summary>
    private string  getWord(int singleNumber)
    {
        string[] chineseNumber = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        return singleNumber < chineseNumber.Length ? chineseNumber[singleNumber] : string.Empty;
    }

    #endregion
}
[NoStaticTop]
[PrefabAttr("AnswerQuestion/Prefab_AnswerQuestion")]
public class AnswerQuestionController : EasyBaseController<AnswerQuestionView>
{
}
/// <summary>
/// One row of the quiz leaderboard; rank is 1-based.
/// </summary>
public class AnswerQuestionRankItem : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel correctSumLabel;
    public UISprite icon;

    public void setItemData(DailyQuestionInfo info, int rank)
    {
        // Ranks 1–3 show sprites "rank1" to "rank3"; for ranks of 4 or more the icon keeps its
        // prefab state.
        if (rank < 4)
        {
            icon.spriteName = "rank" + rank;
            icon.gameObject.SetActive(true);
        }
        rankLabel.text = rank.ToString();
        nameLabel.text = info.name;
        correctSumLabel.text = info.correctSum.ToString();
    }
}
/// <summary>
/// Daily quiz screen. The server owns progress, and this view only renders the state, question and
/// answer replies it receives.
/// </summary>
public class AnswerQuestionView : EasyBaseView<AnswerQuestionController>
{
    #region Variable Define

    //最大题目数量
    const int MAX_Question_Count = 20;
    static DateTime startAnswerQuestionTime;
    public static DateTime StartAnswerQuestionTime { get { return AnswerQuestionView.startAnswerQuestionTime; } set { AnswerQuestionView.startAnswerQuestionTime = value; } }
    static DateTime endAnswerQuestionTime;
    public static DateTime EndAnswerQuestionTime{ get { return AnswerQuestionView.endAnswerQuestionTime; } set {  AnswerQuestionView.endAnswerQuestionTime = value; } }

    public UILabel rankTitle;
    public UILabel goldLabel;
    public UILabel restTimelLabel;
    public UILabel correctLabel;
    public UILabel middleLabel;
    public UILabel exceptLabel1;
    public UILabel exceptLabel2;
    public UILabel endLabel2;
    public GameObject startBtn;
    public GameObject nextBtn;
    public GameObject questionPanel;
    public GameObject normalPanel;
    public GameObject rankItem;
    public GameObject rankGrid;
    public GameObject picSelctItem;
    public GameObject GridPic;
    public GameObject textSelectItem;
    public GameObject GridText;
    public UILabel questionNumLabel;
    public UILabel questionLabel;
    public UITexture goldUiTexture;

    //最终奖励结果界面
    public GameObject end_AwardBoxBtn;
    public UITexture end_goldUiTexture;
    public UILabel end_goldlabel;
    //列表gameobject
    private List<GameObject> currentSelectList;

    /// <summary>
    /// Maps question id to its config entry. ToQuestion and ToStartQuestion build it before any
    /// lookup; an unknown id makes the indexer throw.
    /// </summary>
    Dictionary<long,Question> infoDict;

    /// <summary>
    /// The option cell clicked last; AnswerQuestion puts the result mark on it.
    /// </summary>
    GameObject selectionGameObject;

    /// <summary>
    /// The bracketed hex codes are NGUI color tags inside label text.
    /// </summary>
    string Expect_Text = "[5d411d]关注叶罗丽剧情回答问题，可获得丰富奖励喔！";
    string Except_Text2 = "[5d411d]答题时间：[2f2117]" + "11:00-22:00";

    string Start_Text = "[5d411d]答题全程[2f2117]" + "5分钟[5d411d]倒计时，可邀请爸爸妈妈一起完成哦";
    string End_Text = "[5d411d]恭喜叶罗丽战士完成所有题目";
    string End_Text2 = "[5d411d]明日答题时间：[2f2117]" + "11:00-22:00";

    /// <summary>
    /// 判断是否已经作答标签
    /// </summary>
    bool isAnswer = false;

    //是否到达最后一题
    bool isEnd = false;

    //金币奖励数量
    int gold = 0;

    #endregion

    #region Implemented IMoudleViewImpl

    /// <summary>
    /// One request object is shared by every server call this view makes.
    /// </summary>
    ReqDailyQuestion request = new ReqDailyQuestion();

    public override void InitView()
    {
        request.GetMyDailyQuestionInfo(new System.Action<DailyQuestionInfo>(UpdateState)); 
    }

    #endregion

    #region Util Method
    /// <summary>
    /// Fills the rank area first, then the main panel, from the same reply.
    /// </summary>
    private void UpdateState(DailyQuestionInfo info)
    {
        GetRankInfos(info);
        GetMainInfos(info);
    }

	/// <summary>
    /// 从后台请求排行数据
    /// </summary>
    IEnumerator RequestData()
    {
        // Waits until the end of the frame before sending the rank request.
        yield return new WaitForEndOfFrame();
        request.GetRank(new System.Action<List<DailyQuestionInfo>>(RequestRank));
    }

    /// <summary>
    /// A null or empty list leaves the grid as it is. Each row gets rank i+1.
    /// </summary>
    private void RequestRank(List<DailyQuestionInfo> list)
    {
        if (list != null && list.Count > 0)
        {
            Debug.Log("list.Count=" + list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = NGUITools.AddChild(rankGrid, rankItem);
                go.GetComponent<AnswerQuestionRankItem>().setItemData(list[i], i + 1);
                go.SetActive(true);
            }
            rankGrid.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    /// <summary>
    /// 继续答题的状态
    /// </summary>
    private void ContinueAnswerQuestionState(long questionID, bool result, int selection)
    {
        //通过问题类型编号出选项组
        Question question = infoDict[questionID];
        // Used when resuming a question already answered, to redraw its result mark. The grid is
        // chosen by question type; any other type leaves gridObj null.
        GameObject gridObj = null;
        switch (question.type)
        {
            case (int)Constant.QuestionType.TEXT: gridObj = GridText; break;
            case (int)Constant.QuestionType.PIC: gridObj = GridPic; break;
        }

        // Set before the search, so a resumed, answered question ignores option clicks and allows
        // Next even if no cell matches.
        isAnswer = true;
        GameObject representerObj = null;
        // Finds the cell whose click parameter equals the recorded choice. Both are boxed ints, so
        // object.Equals compares their values.
        for (int i = gridObj.transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = gridObj.transform.GetChild(i).gameObject;
            UIEventListener listener = child.GetComponent<UIEventListener>();
            if (listener != null && object.Equals(listener.parameter, selection))
            {
                representerObj = child;
                break;
            }
        }
        // If no cell carries that index, no mark is shown.
        if (representerObj == null)
        {
            return;
        }
        string spriteName = result ? "correct" : "error";
        // The option prefab must have a child named "result", or FindChild returns null and the
        // next line throws.
        GameObject result_img = representerObj.transform.FindChild("result").gameObject;
        result_img.GetComponent<UISprite>().spriteName = spriteName;
        result_img.SetActive(true);
    }

    /// <summary>
    /// 选择选项后回调
    /// </summary>
    private void AnswerQuestion(DailyQuestionInfo info)
    {
        Debug.Log("AnswerQuestion.result=" + info.result);
        string spriteName = info.result ? "correct" : "error";
        GameObject result_img = selectionGameObject.transform.FindChild("result").gameObject;
        result_img.GetComponent<UISprite>().spriteName = spriteName;
        result_img.SetActive(true);

        Debug.Log(info.award);
        // info.award is the running total, not the gain. With gold 30 and award 50, returnGold is
        // 20 and the label counts from 30 to 50. gold is updated before the animation starts.
        int returnGold = info.award - gold;
        int temp = gold;
        gold = info.award;
        if (returnGold != 0)
        {
            StartCoroutine(TotalTextAnima(returnGold, temp));
            // The final value is shown at once, then the coroutine overwrites it with the steps
            // and ends on the same total.
            goldLabel.text = info.award.ToString();
        }
        if (info.result)
        {
            StartCoroutine(shakeGoldTexture());
        }
        UpdateCorrectLabel(true, info.correctSum);
        Debug.Log("AnswerQuestion.Index=" + info.questionIndex);
        // isEnd is set by GetNextQuestion at the last question, so this answer leads to the end
        // screens after 3 seconds, leaving the mark visible until then.
        if (isEnd)
        {
            StartCoroutine(ToEnd(3));
            StartCoroutine(ShowEndGroup(3, gold.ToString()));
        }
    }

    /// <summary>
    /// Shakes the gold icon by enabling its TweenPosition for one second.
    /// </summary>
    IEnumerator shakeGoldTexture()
    {
        goldUiTexture.GetComponent<TweenPosition>().enabled = true;
        yield return new WaitForSeconds(1);
        goldUiTexture.GetComponent<TweenPosition>().enabled = false;
    }
    //增加增加的数量和动画触发点（startValue=总值，也是起始点，addPower=增加值）
    IEnumerator TotalTextAnima(int addPower, int startValue)
    {
        //分割的份数
        int temp = 10;
        //每份增加值
        var partNum = addPower / temp;
        //当前总值
        var tempTotal = startValue;
        // Ten steps of 0.05 s each add addPower/10 using integer division, and the last step is
        // forced to the exact total. From 30 with +25, the steps are 2, giving 32…48, then 55.
        for (int i = 0; i < temp; i++)
        {
            yield return new WaitForSeconds(0.05f);
            tempTotal += partNum;
            if (i == temp - 1)
            {
                tempTotal = startValue + addPower;
            }
            goldLabel.text = tempTotal.ToString();
        }
        yield return new WaitForSeconds(1);
    }

    void HideAndDestroy()
    {
        TweenAlpha ta = goldLabel.gameObject.GetComponent<TweenAlpha>();
        ta.from = 1f;
        ta.to = 0f;
        ta.duration = 0.1f;
        ta.AddOnFinished(() => { return; });
        ta.PlayForward();
    }
	
    /// <summary>
    /// 请求第一道题的回调
    /// </summary>
    /// <param name="info"></param>
    private void GetFirstQuestion(DailyQuestionInfo info)
    {
        // The first question reply also carries the remaining time, so the countdown starts here.
        ShowCountdown(info.lastTime);
        GetNextQuestion(info);
    }

    /// <summary>
    /// 获取下一道题目
    /// </summary>
    /// <param name="info"></param>
    private void GetNextQuestion(DailyQuestionInfo info)
    {

		// Both checks give the same result for an integer index. At index 20 the Next button
		// hides, and the answer that follows moves to the end screen.
		if (info.questionIndex >= MAX_Question_Count)
        {
            isEnd = true;
        }

        if (info.questionIndex > MAX_Question_Count-1)
        {
            nextBtn.SetActive(false);
        }

        // Resets the answered flag so the new question's options accept one click.
        isAnswer = false;
        normalPanel.SetActive(false);
        questionPanel.SetActive(true);
        Debug.Log("GetNextQuestion.id=" + info.questionId);
        Question question = infoDict[info.questionId];
        questionNumLabel.text = "第" + info.questionIndex + "题：";
        questionLabel.text = question.title;
        Debug.Log("question.type=" + question.type);
        // Only TEXT and PIC types are drawn; any other type leaves both grids as they were.
        switch (question.type)
        {
            case (int)Constant.QuestionType.TEXT:
                GridText.SetActive(true);
                GridPic.SetActive(false);
                SetTextSelectItem(question); 
            break;
            case (int)Constant.QuestionType.PIC: 
                GridText.SetActive(false);
                GridPic.SetActive(true);
                this.SetPicSelectItem(question);
            break;
        }

    }

    /// <summary>
    /// 获取排行数据
    /// </summary>
    /// <param name="info"></param>
    private void GetRankInfos(DailyQuestionInfo info)
    {
        // isToday switches both the rank title and the correct-count label between today and
        // yesterday.
        rankTitle.text = info.isToday ? "今日排行" : "昨日排行";
        UpdateCorrectLabel(info.isToday, info.correctSum);
        
        StartCoroutine(RequestData());

    }

    /// <summary>
    /// 获取主界面数据
    /// </summary>
    /// <param name="info"></param>
    private void GetMainInfos(DailyQuestionInfo info)
    {
        // 1 calls ToExcept, 2 calls ToStart, 3 resumes the current question with its countdown,
        // and 4 shows the end screens at once. Any other status changes nothing.
        switch (info.status)
        {
            case 1: ToExcept(); break;
            case 2: ToStart(); break;
            case 3:
                setGoldTexture();
                ShowCountdown(info.lastTime);
                ToQuestion(info);
                break;
            case 4:
                StartCoroutine(ToEnd());
                StartCoroutine(ShowEndGroup(0,info.award.ToString()));
                break;
        }
    }

    /// <summary>
    /// 点击Start
    /// </summary>
    private void ToStart()
    {
        Debug.Log("Tostart");
        normalPanel.SetActive(true);
        questionPanel.SetActive(false);
        startBtn.SetActive(true);
        exceptLabel1.text = string.Empty;
        exceptLabel2.text = string.Empty;
        endLabel2.text = string.Empty;
        middleLabel.text = Start_Text;

    }

    /// <summary>
    /// 前往最后一题
    /// </summary>
    /// <returns></returns>
    private IEnumerator ToEnd(int seconds=0)
    {
        // The optional delay lets the last answer mark stay visible. Each call also moves
        // middleLabel 10 units higher than before.
        if (seconds > 0)
        {
            yield return new WaitForSeconds(seconds);
        }
        this.questionPanel.SetActive(false);
        this.normalPanel.SetActive(true);
        this.startBtn.SetActive(false);
        this.endLabel2.text = End_Text2;
        Vector3 nowPos = this.middleLabel.gameObject.transform.localPosition;
        this.middleLabel.gameObject.transform.localPosition = new Vector3(nowPos.x, nowPos.y + 10, nowPos.z);
        this.middleLabel.text = End_Text;
        // Clears the shared player flag canAns.
        UserInstance.instance.playerExtra.canAns = false;
    }

	/// <summary>
    /// 显示最终奖励界面
    /// </summary>
	private IEnumerator ShowEndGroup(int time,string gold)
    {
        // Takes the same delay as ToEnd so both appear together, and shows the gold text it is
        // given.
        if (time > 0)
        {
            yield return new WaitForSeconds(time);
        }
        this.end_AwardBoxBtn.SetActive(true);
        // Uses the same prop icon as setGoldTexture.
        this.end_goldUiTexture.mainTextureLater = "Icos/Props/" + 25009;
        this.end_goldUiTexture.gameObject.SetActive(true);
        this.end_goldlabel.text =gold;
        this.end_goldlabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 排除非答题时间
    /// </summary>
    void ToExcept()
    {
        startBtn.SetActive(false);
        middleLabel.text = string.Empty;
        exceptLabel1.text = Expect_Text;
        exceptLabel2.text = Except_Text2;
        normalPanel.SetActive(true);
    }

    /// <summary>
    /// 回去上次进度
    /// </summary>
    private void ToQuestion(DailyQuestionInfo info)
    {
        // Builds the lookup on first use, because resuming does not pass through ToStartQuestion.
        if (infoDict == null)
        {
            infoDict = GetQuestionXmlList();
        }
        if (info != null)
        {
            Debug.Log("ToQuestion.Index=" + info.questionIndex);
            GetNextQuestion(info);
            Debug.LogError("choice." + info.lastChoose + ",lastResult=" + info.lastResult);
            // A lastChoose of 0 means nothing was chosen; a positive value is the 1-based option
            // index to mark again.
            if (info.lastChoose > 0)
                ContinueAnswerQuestionState(info.questionId, info.lastResult, info.lastChoose);
            // Syncing gold here makes the next AnswerQuestion work out its gain from the server
            // total.
            gold = info.award;
            goldLabel.text = info.award.ToString();
        }
    }

    /// <summary>
    /// 开始答题
    /// </summary>
    private void ToStartQuestion()
    {
        if (infoDict == null)
        {
            infoDict = GetQuestionXmlList();
        }
        setGoldTexture();
        // The server reply goes to GetFirstQuestion. The label shows 0 right away, before that
        // reply arrives.
        request.Start(new System.Action<DailyQuestionInfo>(GetFirstQuestion));
        goldLabel.text = "0";
    }

    /// <summary>
    /// 为问题选项按钮动态添加点击回调
    /// </summary>
    /// <param name="i"></param>
    /// <param name="obj"></param>
    private void RegistOnClickEvent(int i, GameObject obj)
    {
        // i is the 1-based option index. OnClick_SelectItem sends it to the server, and
        // ContinueAnswerQuestionState matches against it.
        UIEventListener.Get(obj).onClick = OnClick_SelectItem;
        UIEventListener.Get(obj).parameter = i;
    }

    /// <summary>
    /// xml配置转换
    /// </summary>
    /// <returns></returns>
    private Dictionary<long,Question> GetQuestionXmlList()
    {
        // Dictionary.Add throws if two config questions share an id.
        Dictionary<long, Question> temp = new Dictionary<long, Question>();
        foreach (var question in XmlSysConfig.QuestionList)
        {
            temp.Add(question.id, question);
        }
        return temp;
    }

    /// <summary>
    /// 显示图片类型问题
    /// </summary>
    private void SetPicSelectItem(Question question)
    {
        Debug.Log("SetPicSelectItem");
        // Clears both grids so cells from a text question do not stay after a picture question.
        GameTool.DeleteGridChild(GridPic);
        GameTool.DeleteGridChild(GridText);
        int[] headIdList = new int[] { question.icon1, question.icon2, question.icon3 };
        string[] textList = new string[] { question.text1, question.text2, question.text3 };
        // Up to three picture options. A slot with icon 0 or text "0" is skipped but keeps its
        // position index, so if option 2 is skipped the buttons send 1 and 3.
        for (int i = 0; i < headIdList.Length; i++)
        {
            if (headIdList[i] == 0||textList[i].Equals("0"))
            {
                continue;
            }
            GameObject go = NGUITools.AddChild(GridPic, picSelctItem);
            go.SetActive(true);
            this.RegistOnClickEvent(i + 1, go);
            go.GetComponent<PicSelectItem>().SetItem(headIdList[i], textList[i]);
        }
    }

    /// <summary>
    /// 显示文字类问题
    /// </summary>
    private void SetTextSelectItem(Question question)
    {
        Debug.Log("SetTextSelectItem");
        GameTool.DeleteGridChild(GridText);
        GameTool.DeleteGridChild(GridPic);
        // Up to four text options; empty or "0" entries are dropped and the rest are renumbered.
        // If text2 is empty, text3 is sent as 2 and labelled B. A null text throws on Length.
        List<string> textList = new List<string>();
        if (question.text1.Length > 0 && !question.text1.Equals("0"))
        {
            textList.Add(question.text1);
        }
        if (question.text2.Length > 0 && !question.text2.Equals("0"))
        {
            textList.Add(question.text2);
        }
        if (question.text3.Length > 0 && !question.text3.Equals("0"))
        {
            textList.Add(question.text3);
        }
        if (question.text4.Length > 0 && !question.text4.Equals("0"))
        {
            textList.Add(question.text4);
        }

        for (int i = 0; i < textList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(GridText, textSelectItem);
            go.gameObject.SetActive(true);
            RegistOnClickEvent(i + 1, go);
            // The cell gets a 0-based position for its letter, while the click parameter is
            // 1-based.
            go.GetComponent<TextSelectItem>().setItem(i, textList[i]);
        }
    }
    /// <summary>
    /// 更新下部排行数据
    /// </summary>
    /// <param name="isToday"></param>
    /// <param name="value"></param>
    void UpdateCorrectLabel(bool isToday, int value = 0)
    {
        string today = isToday ? "今日答对：" : "昨日答对：";
        correctLabel.text = today + value + "题";
    }

    void setGoldTexture()
    {
        // Loads the icon only when the texture is not already set.
        if (this.goldUiTexture.mainTexture == null)
        {
            this.goldUiTexture.mainTextureLater = "Icos/Props/" + 25009;
        }
    }

    #endregion

    #region OnClick_ Event

    public void OnClick_Start()
    {
        // Switches panels before the server reply, then sends the start request.
        normalPanel.SetActive(false);
        questionPanel.SetActive(true);
        ToStartQuestion();
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnClick_Close()
    {
        this.ClickBack();
    }

    public void OnClick_NextQuestion()
    {
        Debug.Log("OnClick_NextQuestion");
        // Next works only after an answer; otherwise a toast appears.
        if (!isAnswer)
        {
            GlobalManager.instance.msgToastController.Show("本题尚未作答哦！");
        }
        else
        {
			request.GetNextQuestion(new System.Action<DailyQuestionInfo>(GetNextQuestion));
        }
    }

    public void OnClick_SelectItem(GameObject obj)
    {
        // The flag is set before the request is sent, so further taps on any option are ignored
        // until the next question resets it.
        if (!isAnswer)
        {
            isAnswer = true;
        }
        else
        {
            return;
        }

        // Unboxes the 1-based index stored by RegistOnClickEvent.
        int index = (int)UIEventListener.Get(obj).parameter;
        selectionGameObject = obj;
        Debug.Log("OnClick_SelectItem");
        request.Answer(new System.Action<DailyQuestionInfo>(AnswerQuestion),index);
        
    }

    public void OnClick_AwardBox()
    {

        // Opens the reward list as a new window.
        UIManager.instance.NextMoudleForNewWin(new AnswerQuestionAwardController());

    }

    #endregion

    #region cd timer
    /// <summary>
    /// 显示倒计时
    /// </summary>
    /// <param name="time"></param>
    private void ShowCountdown(int time)
    {
        // Reuses the label's timer component or adds one. Each call replaces the OnChange and
        // OnOver callbacks.
        if (this.restTimelLabel == null)
        {
            return;
        }
        TweenTimerCountDown gtcd =this.restTimelLabel.gameObject.GetComponent<TweenTimerCountDown>();
        if(gtcd == null)
        {
            gtcd = this.restTimelLabel.gameObject.AddComponent<TweenTimerCountDown>();
        }
        gtcd.totalSeconds = time;
		gtcd.ts.style = UITweener.Style.PingPong;
        gtcd.OnChange = (ts, t) =>
        {
            // Once the remaining value t is at or below MAX_Question_Count, the ping-pong tween on
            // the label is enabled.
            if (t <= MAX_Question_Count)
            {
                gtcd.ts.enabled = true;
            }
            this.restTimelLabel.text = ts.ToString();
        };
        // On timeout the end screens show at once with the gold this view last recorded.
        gtcd.OnOver = () =>
        {
            StartCoroutine(ToEnd());
            StartCoroutine(ShowEndGroup(0, gold.ToString()));
        };
    }
    #endregion
}
/// <summary>
/// A picture option cell: a head icon loaded by id plus its caption.
/// </summary>
public class PicSelectItem : MonoBehaviour
{
    public UILabel textLabel;
    public UITexture headIcon;

    public void SetItem(int picId, string text)
    {
        headIcon.mainTextureLater = "Icos/HeadIco/" + picId;
        textLabel.text = text;
    }

}
public class TextSelectItem : MonoBehaviour
{
    public UILabel textLabel;

    /// <summary>
    /// Positions 0–3 add the prefix A.–D.; any other position leaves the label unchanged.
    /// </summary>
    public void setItem(int pos, string text)
    {
        switch (pos)
        {
            case 0:
                textLabel.text = "A." + text;
                break;
            case 1:
                textLabel.text = "B." + text;
                break;
            case 2:
                textLabel.text = "C." + text;
                break;
            case 3:
                textLabel.text = "D." + text;
                break;
            default:
                break;
        }
    }


}
/// <summary>
/// One arena battle-record row. It keeps the record and the arena view so the replay button can use
/// them.
/// </summary>
public class ArenaBattleRecodeItem : MonoBehaviour {
    public UISprite upDown;
    public UILabel upDownNum;
    public UITexture headIco;
    public UILabel name;
    public UILabel level;
    public UILabel info;
    ArenaView av;
    PvpArenaRecord par;
	// Use this for initialization
	void Start () {
	
	}

    public void Init(PvpArenaRecord par,ArenaView av)
    {
        this.par = par;
        this.av = av;
        // up is the new rank minus the old. Old 5 and new 8 give 3, which shows "rank_down" with
        // 3. A negative value shows "rank_up", and the absolute value is the number displayed.
        var up = par.atc.nowRank - par.atc.oldRank;
        if (up > 0)
        {
            upDown.spriteName = "rank_down";
        }
        else if (up == 0)
        {
            upDown.spriteName = "rank_unchange";
        }
        else
        {
            upDown.spriteName = "rank_up";
        }
        upDownNum.text = Mathf.Abs(up).ToString();
        headIco.mainTextureLater = "Icos/BigHeadIco/" + par.head;
        this.name.text = par.name;
        this.level.text = "LV" + par.level;
        info.text = GetInfoText(par);
    }

    /// <summary>
    /// Type 100 and type 200 each choose one of two sentences, and result 1 picks the first
    /// sentence. Any other type gives empty text.
    /// </summary>
    string GetInfoText(PvpArenaRecord par)
    {
        if (par.type == 100)
        {
            if (par.result == 1)
            { 

                return "[2F2117]您对[-][5026eb]"+par.name+"[-][2F2117]使出致命一击并获得胜利";
            }
            else {
                return "[2F2117]您对[-][5026eb]" + par.name + "[-][2F2117]使出致命一击但却失败了";
            }
        }
        else if (par.type == 200)
        {
            if (par.result == 1)
            {

                return "[2F2117]您收到了[-][5026eb]" + par.name + "[-][2F2117]的挑战最后却赢了";
            }
            else {
                return "[2F2117]您受到了[-][5026eb]" + par.name + "[-][2F2117]的挑战在最后输了";
            }
        }
        else {
            return string.Empty;
        }
    }

    /// <summary>
    /// Requests the stored battle for this record; the reply goes to Replay.
    /// </summary>
    public void OnClickReplay()
    {
        ReqPvpRecord req = new ReqPvpRecord();
        req.Playback(Replay, par.id);
    }

    void Replay(BattleField bf)
    {
        // Sets the static battle state before the loading controller runs: a fresh arenaTopChane
        // holding the view's current rank, gate id 0, the field and the position info.
        var info = BattleInstance.CreatBattlePosInfo(bf);
        ArenaController.arenaTopChane = new ArenaTopChange();
        ArenaController.arenaTopChane.oldRank = av.ourAti.rank;
        BattleInstance.instance.CURR_BATTLE_GATEID = 0;
        BattleInstance.Field = bf;
        BattleInstance.PosInfo = info;
        new BattleBeforeLoadingController() { battleType = RoleExecuteType.PVP_PK_REPLAY }.TurnBattle();
    }

}
/// <summary>
/// Arena screen controller; arenaTopChane is static, so it is shared across instances.
/// </summary>
[PrefabAttr("Arena/Prefab_Arena")]
public class ArenaController : EasyBaseController<ArenaView>
{
    public static ArenaTopChange arenaTopChane;
    public bool goToShop;
}
/// <summary>
/// One arena shop cell: price, amount, sold-out marker and the buy flow.
/// </summary>
public class ArenaGoodsItem : MonoBehaviour {
    public UISprite goodIco;
    public UILabel price;
    public UILabel num;
    public GameObject soldout;

    public PropItem propItem;
    Mall mall;
    ArenaView view;

    public void Init(Mall mall,ArenaView av,List<int> boughtList)
    {
        this.view = av;
        this.mall = mall;
        propItem.InitTexture(mall);
        price.text = mall.cost.ToString();
        num.text = "X" + mall.num.ToString();
        // An item already in boughtList shows as sold out, and its click is replaced with a
        // handler that does nothing.
        if (boughtList.Contains(mall.mallId))
        {
            soldout.gameObject.SetActive(true);
            UIEventListener.Get(this.gameObject).onClick = (go) => { return; };
        }
        else {
            soldout.gameObject.SetActive(false);
            UIEventListener.Get(this.gameObject).onClick = OnClickBuy;
        }
    }

    public void OnClickBuy(GameObject go)
    {
        // Sets costType on the shared Mall object before showing the purchase dialog; BuyMall runs
        // when the dialog confirms.
        mall.costType = 5;
        GlobalManager.instance.goodsAttributeController.Show(mall, 0, BuyMall, false);
    }

    void BuyMall()
    {
        ReqExchangeMall req = new ReqExchangeMall();
        // During guide step (27, 1) the first-buy request is sent without a mall id.
        if(UserInstance.Guider.IsStep(27, 1))
        {
            req.FirstBuyArena(BuyCallBack);
        }
        else
        {
            req.BuyArena(BuyCallBack, mall.mallId);
        }

    }
    void BuyCallBack(List<Award> list)
    {
        // An empty list shows a failure toast. Otherwise only the first award's type is checked: 8
        // or 9 opens the single-role screen, with 9 setting FITMENT, and other types show the
        // reward messages.
        if (list.Count > 0)
        {
			GlobalManager.instance.goodsAttributeController.goView.Close ();
            if (list[0].type == 8 || list[0].type == 9)
            {  
                    GetSingleRoleConroller gr = new GetSingleRoleConroller();
                    if (list[0].type ==9)
                    {
                        gr.type = GetSingleType.FITMENT;
                    }
                    gr.RoleId = list[0].itemId;
                    UIManager.instance.NextMoudle(gr);
                
            }
            else
            {
                NewbieGuideView.Open();
                GlobalManager.instance.messageItemController.Show(list);
            }
            view.SetLabels();
            this.soldout.gameObject.SetActive(true);
            // Reports the purchase to the analytics controller with the mall cost.
            GlobalManager.instance.dataEyeController.ItemBuy(list, mall.cost, 6, DataEyeController.ProduceSource.BuyVIPGift);
        }
        else
        {
            GlobalManager.instance.msgToastController.Show("购买失败");
        }
    }
}
/// <summary>
/// A head cell whose frame, background, icon and level text all depend on the role's rebirth count.
/// </summary>
public class ArenaHeadItem : MonoBehaviour
{
    public UISprite headFarme;

    public UISprite headBg;

    public UISprite headIco;

    public UILabel level;


    public void Init(TinyPlayerRole tpr)
    {
        // Sprite names use rebirth+1, so rebirth 0 gives "headframe_01". Rebirth 2 and level 35
        // give the text "LV2转35", and rebirth 0 gives "LV35".
        this.headFarme.spriteName = "headframe_0" + (tpr.rebirth + 1);
        this.headBg.spriteName = "headframe_bg_0" + (tpr.rebirth + 1);
        this.headIco.spriteName = tpr.roleId + "";
        string contentText = "LV";
        if(tpr.rebirth > 0)
        {
            contentText = contentText + tpr.rebirth + "转";
        }
        contentText = contentText + tpr.level.ToString();
        this.level.text = contentText;
    }
}
