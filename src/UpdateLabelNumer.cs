/*
 * Runs two per-frame animations switched on by public flags: a "+N" label counting up to
 * nTotalCnt_Exp, and a progress bar that runs level_Proc full passes before settling at
 * nLastValue_Proc. SetHead fills a role's head icon and its element, class, frame and background
 * sprites.
 */
using UnityEngine;

public class UpdateLabelNumer : MonoBehaviour
{
    public	UILabel			label_num;
    
    public	float			nTotalCnt_Exp = 0.0f;
    public	float			nCurCnt_Exp = 0.0f;
    
	public	bool			isStart_Exp		= false;
    public	bool			isFinish_Exp	= false;

    public	UIProgressBar	process_bar;
    public	float			nLastValue_Proc = 0.0f;
    public	float			nCurValue_Proc = 0.0f;
    public	int				level_Proc;
    
	public	bool			isStart_Proc	= false;
    public	bool			isFinish_Proc	= false;

	public UITexture 		headIco;
	public UISprite 		star;
	public UISprite 		teyp;
	public UISprite 		bg;
	public UISprite 		frame;
	public UISprite 		sprite_icon;

	void Update()
    {
        if (isStart_Exp && !isFinish_Exp)
        {
            // Adds total/1.2 per second, so any total is reached in about 1.2 s. For example, 600
            // grows by 500 per second. The label shows the floored value.
            nCurCnt_Exp += (nTotalCnt_Exp / 1.2f) * Time.deltaTime;
            if (nCurCnt_Exp >= nTotalCnt_Exp)
            {
                isStart_Exp = false;
                isFinish_Exp = true;
                nCurCnt_Exp = nTotalCnt_Exp;
            }
            label_num.text = "+" +  Mathf.Floor(nCurCnt_Exp);
        }

        if (isStart_Proc)
        {
            if (level_Proc <= 0)
            {
                // The final pass adds a fixed step per frame, so its speed depends on frame rate.
                // A target of 0.45 gives a step of (0.5 + 0.1) * 0.01 = 0.006, about 75 frames
                // from 0.
                nCurValue_Proc += ((nLastValue_Proc / 0.9f) + 0.1f) * 0.01f;

                if (nCurValue_Proc >= nLastValue_Proc)
                {
                    nCurValue_Proc = nLastValue_Proc;
                    isStart_Proc = false;
                }

                process_bar.value = nCurValue_Proc;
            }
            else
            {
				// Each level pass grows the value by value/0.9 + 0.1 per frame. From 0 this goes
				// 0.1, 0.311, 0.757, 1.698, then resets to 0 and uses up one level, about four
				// frames per pass.
				nCurValue_Proc += (nCurValue_Proc / 0.9f) + 0.1f ;

                if (nCurValue_Proc > 1.1)
                {
                    nCurValue_Proc = 0.0f;
                    level_Proc--;
                }

                process_bar.value = nCurValue_Proc;
            }
        }
    }

	public void SetHead(int roleid,int phase)
	{
		headIco.mainTextureLater = "Icos/BigHeadIco/" + roleid;
		RoleConfig type = XmlSysConfig.RoleList.Find(a => a.id == roleid);
		if(star!=null)
			star.spriteName = "element_"+type.element;
		if(teyp!=null)
			teyp.spriteName = "class_"+type.roleClass;
		// The frame and background names append HeadIconItem's phase index after "0". Each
		// optional sprite is set only when it is assigned.
		if(frame!=null)
			frame.spriteName = "sheadframe_0"+ HeadIconItem.GetIndexByPhase(roleid,phase);
		if(bg!=null)
		bg.spriteName = "headframe_bg_0"+ HeadIconItem.GetIndexByPhase(roleid,phase);
	}

}
