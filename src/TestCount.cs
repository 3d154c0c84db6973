/*
 * Plots two growth rates: a click reads ball and gold multipliers, shows level-100 values and a
 * ball total, then draws two 100-point curves under startPoint on one shared vertical scale. Each
 * click adds two more lines; earlier ones remain.
 */
using UnityEngine;
using UnityEngine.UI;
public class TestCount : MonoBehaviour
{
    public GameObject startPoint;
    public int width;
    public int height;

    public InputField ballField;
    public InputField goldField;
    public Text ballColorTxt;
    public Text goldColorTxt;
    public Button startBtn;
    public Material testMat;
    float perX;
    float maxY;
    public Text gold100LvlTxt;
    public Text ball100LvlTxt;
    // Start is called before the first frame update
    void Start()
    {
        perX = width / 100f;
        startBtn.onClick.AddListener(OnCount);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCount()
    {
        // float.Parse throws if a field holds no number, so nothing below runs.
        float ballPlus = float.Parse(ballField.text);
        float goldPlus = float.Parse(goldField.text);
        Color ballColor = ballColorTxt.color;
        Color goldColor = goldColorTxt.color;


        gold100LvlTxt.text = Mathf.Pow(goldPlus,100f).ToString();

        float allBall=0;
        // Sums ballPlus^i for levels 0 to 99; with ballPlus 1 each term is 1, so allBall is 100.
        for (int i = 0; i < 100; i++)
        {
            allBall += Mathf.Pow(ballPlus,i);
        }

        ball100LvlTxt.text = "升这一级要打" + Mathf.Pow(ballPlus, 100f).ToString() + "个球，一共需要" + allBall / 60 + "分钟";
        // The larger level-100 value is the top of the chart, so both curves share one y scale.
        maxY =Mathf.Max(Mathf.Pow(ballPlus,100f), Mathf.Pow(goldPlus,100f));

        CreateLine(ballPlus, ballColor, maxY);
        CreateLine(goldPlus, goldColor, maxY);
    }

    void CreateLine(float plus,Color color,float maxY)
    {
        GameObject line=new GameObject("Line");
        LineRenderer lr= line.AddComponent<LineRenderer>();
        lr.material = testMat;
        line.transform.SetParent(startPoint.transform);
        line.transform.localPosition=Vector3.zero;
        line.transform.localScale = Vector3.one;
       
        lr.startWidth = 0.1f;
        lr.endWidth = 0.1f;
        lr.startColor = color;
        lr.endColor = color;
        lr.positionCount = 100;
        for (int i = 0; i < 100; i++)
        {
            // With plus 2 and maxY 2^100, the last point (i 99) reaches height/2.
            float y = Mathf.Pow(plus,i) / maxY * height;
            float x = i / 100f * width;



            // TransformVector applies startPoint's rotation and scale, then its world x and y are
            // added, with z kept at 0.
            Vector3 pos = startPoint.transform.TransformVector(new Vector3(x, y,0));
            pos = pos + new Vector3(startPoint.transform.position.x, startPoint.transform.position.y, 0);
            lr.SetPosition(i,pos);

           
        }
    }
}
