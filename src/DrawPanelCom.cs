/*
 * Resolves the withdrawal panel's widgets by fixed child paths when the component wakes, including
 * the two input fields DrawPanel reads. A missing child makes Find return null, and the
 * GetComponent call on it then throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawPanelCom : MonoBehaviour
{
    public Image BGImg;
    public Text YouHaveTxt;
    public Text MoneyLbTxt;
    public Button PayPalBtn;
    public Button CloseBtn;
    public Text WarnningLbTxt;
    public InputField PayPalInputInpt;
    public InputField MailInputInpt;
    public Text PlaceholderTxt;
    void Awake()
    {
        BGImg = transform.Find("BG").GetComponent<Image>();
        YouHaveTxt = transform.Find("YouHave").GetComponent<Text>();
        MoneyLbTxt = transform.Find("MoneyLb").GetComponent<Text>();
        PayPalBtn = transform.Find("PayPalBtn").GetComponent<Button>();
        CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();
        WarnningLbTxt = transform.Find("WarnningLb").GetComponent<Text>();
        PayPalInputInpt = transform.Find("PayPal/PayPalInput").GetComponent<InputField>();
        MailInputInpt = transform.Find("Mail/MailInput").GetComponent<InputField>();
        // This placeholder is found under the same input object as PayPalInputInpt, not under the
        // mail field.
        PlaceholderTxt = transform.Find("PayPal/PayPalInput/Placeholder").GetComponent<Text>();
    }
}
