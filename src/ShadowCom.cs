/*
 * Keeps a shadow under a target on a Ground surface and shrinks it as the target rises.
 * CreateShadow wires up the target, the ground and the size factor, and FixedUpdate then follows
 * the target on each physics step.
 */
using UnityEngine;

public class ShadowCom : MonoBehaviour
{

    public Ground m_ground;
    const string PROPRETY_SHADOW_PATH = "BallShadow";
    private float groundLayer;
    public Transform m_selfTrans;
    public Transform m_target;
    public Vector3 m_defaultScale = Vector3.one;
    public float m_plusValue = 2.5f;


    public void SetGroundLayer(int l)
    {
        this.groundLayer = l;
    }
    void Awake()
    {
        m_selfTrans = transform;
    }

    void FixedUpdate()
    {
        if (m_target != null && m_ground != null)
        {
            // Ground height is sampled at the shadow's previous position and lifted 0.01 above it.
            m_selfTrans.position = new Vector3(m_target.position.x, m_ground.GetYByPos(m_selfTrans.position) + 0.01f, m_target.position.z);
            if (m_target.gameObject.activeInHierarchy)
            {
                // Scale is m_plusValue / (height + 1): with 2.5, a target on the ground gives 2.5,
                // and one 4 units up gives 0.5.
                transform.localScale = Vector3.one * (1 / (m_target.position.y - transform.position.y + 1) * m_plusValue);

            }
            else
            {
                transform.localScale = Vector3.zero;
            }
        }
    }

    public static GameObject CreateShadow(float p, Transform t, Ground g)
    {
        var go = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, PROPRETY_SHADOW_PATH);
        go.GetMissingComponent<ShadowCom>().m_plusValue = p;
        go.GetComponent<ShadowCom>().m_target = t;
        go.GetComponent<ShadowCom>().m_ground = g;
        return go;
    }
}
