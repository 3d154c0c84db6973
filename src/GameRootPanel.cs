/*
 * Exposes the anchors of GameRootPanelCom as read-only properties for gameplay code: the roots,
 * the ball birth and start points, the car spawn point and the event layer. RunMove moves the
 * background, the car spawn point and the colliders down together.
 */
using CFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class GameRootPanel : UIObject
{
    public GameRootPanelCom m_panel;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<GameRootPanelCom>();
    }
    public override void Close()
    {
        base.Close();
    }

    public Transform root{
        get{
            return m_panel.root.transform;
        }
    }
    public Transform bulletRoot{
        get{
            return m_panel.bulletRoot;
        }
    }
    public Transform bg{
        get{
            return m_panel.bg.transform;
        }
    }
    public Transform behindEffRoot{
        get{
            return m_panel.behindEffRoot.transform;
        }
    }
    public GameObject eventLayer{
        get{
            return m_panel.eventLayer;
        }
    }
    public Transform leftBallBrith{
        get{
            return m_panel.leftBallBirth;
        }
    }
    public Transform leftBallStartPos{
        get{
            return m_panel.leftBallStartPos;
        }
    }
    public Transform rightBallBirth{
        get{
            return m_panel.rightBallBirth;
        }
    }
    public Transform rightBallStartPos{
        get{
            return m_panel.rightBallStartPos;
        }
    }
    public Transform GetCarBirthTransform()
    {
        return m_panel.carBirth.transform;
    }

    /// <summary>
    /// Each target is read from the current local position, so repeated calls add up: y goes 0 →
    /// −50 → −100. Each move takes 0.3 s.
    /// </summary>
    public void RunMove(){

        Vector3 pos = m_panel.bg.transform.localPosition;
        pos.y -= 50;
        m_panel.bg.transform.DOLocalMove(pos, 0.3f);

        pos = m_panel.carBirth.transform.localPosition;
        pos.y -= 50;
        m_panel.carBirth.transform.DOLocalMove(pos, 0.3f);

        pos = m_panel.colliders.localPosition;
        pos.y -= 50;
        m_panel.colliders.transform.DOLocalMove(pos, 0.3f);
    }

}
