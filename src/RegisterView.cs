/*
 * Register screen view: input change callbacks copy UIInput values into name, password and
 * confrimPassword, and the register button validates them through GlobalManager.reInstance before
 * starting StartRegisterSocket with the controller's method. InitView publishes this view as the
 * static instance, which RegisterManger reads to decide bind mode, and starts a loop that moves
 * the background while the touch keyboard is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RegisterView : EasyBaseView<RegisterController>
{
    public static RegisterView instance;
    public UILabel label_name;
    public UILabel label_password;
    public UILabel label_passwordConfirm;

    public Transform parentBg;
   
    public string password;
    public string confrimPassword;
    public string name;
    public UIInput input_name;
    public UIInput input_password;
    public UIInput input_confirmPwd;
    /// <summary>
    /// Local positions for parentBg: basePos when no keyboard is up, and one raised offset for each
    /// focused input.
    /// </summary>
    static Vector3 basePos = new Vector3(0f, -1f, 0f);
    static Vector3 NameInputPos = new Vector3(0f, 55f, 0f);
    static Vector3 Pw1InputPos = new Vector3(0f, 150f, 0f);
    static Vector3 Pw2InputPos = new Vector3(0f, 230f, 0f);
    void Start()
    {
    
    }
    public override void InitView()
    {
        instance = this;
        StartCoroutine(ResetKeyboardPos());
    }
    void Update()
    {
    }

    public void OnChangeName()
    {
        name = input_name.value;
    }

    public void OnChangePassword()
    {
        password = input_password.value;
    }

    public void OnChangeConfirmPwd()
    {
        confrimPassword = input_confirmPwd.value;
    }

    public void OnClickRegisterButton()
    {
        if(GlobalManager.reInstance.JudegeRegisterCondition(name, password, confrimPassword))
        {
            Debug.Log("method " + GetController().method);
            // Arguments go in the order method, password, name to match StartRegisterSocket's
            // parameters.
            StartCoroutine(GlobalManager.reInstance.StartRegisterSocket(GetController().method, password, name));
        }
    }

    /// <summary>
    /// Polls every 0.3 seconds for as long as the view's object runs coroutines; if several inputs
    /// report selected, the later checks win, confirm over password over name.
    /// </summary>
    private IEnumerator ResetKeyboardPos()
    {
        while(true)
        {
            if (TouchScreenKeyboard.isSupported && TouchScreenKeyboard.visible)
            {
                if (input_name.isSelected)
                {
                    parentBg.transform.localPosition = NameInputPos;
                }
                if (input_password.isSelected)
                {
                    parentBg.transform.localPosition = Pw1InputPos;
                }
                if (input_confirmPwd.isSelected)
                {
                    parentBg.transform.localPosition = Pw2InputPos;
                }
            }
            else
            {
                parentBg.transform.localPosition = basePos;
            }
            yield return new WaitForSeconds(0.3f);
         }
    }
}
