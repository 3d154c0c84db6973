/*
 * A mask UI object that caches its UIMaskCom in Init, after base setup.
 */
using UnityEngine;
using CFramework;

public class UIMask : UIObject {
	public UIMaskCom m_panel;

	public override void Init()
	{
        base.Init();
		m_panel = m_go.GetComponent<UIMaskCom>();
	}
	public override void Close()
	{
        base.Close();
	}
}
