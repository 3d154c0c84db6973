/*
 * Runs a car shop screen. Init builds a car factory from the proto data, records the car ids in
 * factory order, creates one bar slot per car plus an empty trailing slot, and scrolls the bar to
 * the saved car. The ids in carIds, the CarComs in carComList and the bar positions share one
 * index space, so showId (the car in view) and currentId (the equipped car) are both list indices.
 * Each drag end refreshes the buy button from the save data. Next and Prev move showId with
 * wrap-around, and Buy either purchases or equips the shown car and saves it as the last car.
 */
using System;
using System.Collections.Generic;
using CFramework;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小车商店
/// </summary>
public class CarShopPanel : UIObject
{
    //Prefab
    public CarShopPanelCom m_panel;

    //Factory
    private CarFactory carFactory;
    private CarCom currentCar { get; set; }
    private GameObject PreCar { get; set; }
    private GameObject NextCar { get; set; }

    //Bar
    private List<CarCom> carComList = new List<CarCom>();
    private CarBarCom carBarCom;


    //data
    private List<int> carIds = new List<int>();
    /// <summary>
    /// Slot roots handed to the bar: one per car in carIds order, followed by one empty slot, so
    /// its count is carIds.Count + 1.
    /// </summary>
    private List<GameObject> carList = new List<GameObject>();
    /// <summary>
    /// Index of the equipped car. InitDefaultCar seeds it with the saved id and replaces it with
    /// that id's index when a match is found, and OnBuy sets it to showId.
    /// </summary>
    private int currentId = 0;
    private int showId;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<CarShopPanelCom>();
        carBarCom = m_panel.carBar.GetComponent<CarBarCom>();

        // Order matters: InitDatas reads the factory built here, InitDefaultCar loops over the ids
        // InitDatas fills, and the drag handler is hooked last, after the bar has been laid out.
        InitFactory();
        InitDatas();
        InitEvents();
        InitDefaultCar();
        InitAction();
    }

    private void InitAction()
    {
        carBarCom.EndDragAc += EndDragAc;
    }

    private void IdleAllCar()
    {
        for (int i = 0; i < carComList.Count; i++)
        {
            carComList[i].Idle();
        }
    }

    private void EndDragAc()
    {
        IdleAllCar();
        showId = carBarCom.GetCurrentCarId;
        // showId is a list index: the bar position, the carComList order and the carIds order line
        // up one to one, and carIds[showId] is the car's id.
        currentCar = carComList[showId];
        currentCar.Show(m_panel.carMiddlePos);
        PlayerInfo p = Mgr.saveMgr.Load<PlayerInfo>();
        int gold=DataExtensions.GetCarGold(carIds[showId]);
        m_panel.CarGoldLbTxt.text = gold.ToString();
        // There are three cases. An owned, equipped car reads "Use" with Buy disabled. An owned
        // car that isn't equipped reads "Use" with Buy enabled, so OnBuy equips it. An unowned car
        // shows its price and the coin icon, and Buy is enabled only when gold covers the price,
        // e.g. 300 gold against a 500 price leaves it disabled.
        if (showId == currentId && p.unlockCars.Contains(carIds[showId]))
        {
            m_panel.CarGoldLbTxt.text = Mgr.localizationMgr.GetStr("Use");
            m_panel.CoinImg.gameObject.SetActive(false);
            m_panel.BuyBtn.interactable = false;
        }
        else if (showId != currentId && p.unlockCars.Contains(carIds[showId]))
        {
            m_panel.CarGoldLbTxt.text = Mgr.localizationMgr.GetStr("Use");
            m_panel.CoinImg.gameObject.SetActive(false);
            m_panel.BuyBtn.interactable = true;
        }
        else
        {
            m_panel.CarGoldLbTxt.gameObject.SetActive(true);
            m_panel.CoinImg.gameObject.SetActive(true);
            m_panel.BuyBtn.interactable = p.gold >= gold;
        }
    }


    private void InitDefaultCar()
    {
        var p = Mgr.saveMgr.Load<PlayerInfo>();
        currentId = p.lastCarId;
        for (int i = 0; i < carIds.Count; i++)
        {
            if (carIds[i] == p.lastCarId)
            {
                currentId = i;
                ShowCar();
                carBarCom.SetDefaultCar(currentId);
                break;
            }
        }
    }
    private void InitFactory()
    {
        DataSources data = Mgr.protoMgr.GetData();
        WeaponFactory weaponFactory = new WeaponFactory(data.m_WeaponData);
        carFactory = new CarFactory(data.m_CarData, weaponFactory);
    }
    private void InitDatas()
    {
        // Cleared first so the list holds exactly the factory's cars, in the order its prefabs
        // dictionary enumerates them; that order is the index space every other list and showId
        // use.
        carIds.Clear();
        foreach (KeyValuePair<CarData, GameObject> data in carFactory.prefabs)
        {
            carIds.Add(data.Key.Id);
        }
    }
    private void InitEvents()
    {
        m_panel.BuyBtn.onClick.AddListener(OnBuy);
        m_panel.NextBtn.onClick.AddListener(OnNext);
        m_panel.PreBtn.onClick.AddListener(OnPrev);
        m_panel.CancelBtn.onClick.AddListener(OnCancel);
    }

    #region ShowCar
    public void ShowCar()
    {
        for (int i = 0; i < carIds.Count; i++)
        {
            GameObject root = ShowCar(i);
            carList.Add(root);
        }
        //Next
        GameObject nextRoot = GameObject.Instantiate(m_panel.CarRoot.gameObject);
        nextRoot.transform.SetParent(m_panel.CarRoot.parent);
        nextRoot.Reset();
        nextRoot.SetActive(true);
        carList.Add(nextRoot);
        carBarCom.InitCarPos(carList, m_panel.carMiddlePos);

    }

    /// <summary>
    /// The id passed here is a loop index into carIds, which gives the factory's car id.
    /// </summary>
    private GameObject ShowCar(int id)
    {
        if (currentCar != null)
        {
            GameObject.Destroy(currentCar.gameObject);
            currentCar = null;
        }

        GameObject car = carFactory.GetCarById(carIds[id]);
        GameObject root = GameObject.Instantiate(m_panel.CarRoot.gameObject);
        root.transform.SetParent(m_panel.CarRoot.parent);
        root.Reset();
        root.SetActive(true);
        car.transform.SetParent(root.transform);
        car.Reset();
        // Pins the car's RectTransform to the bottom edge of its slot with an inset of -30, which
        // places it 30 units below that edge, and gives it a height of 100.
        car.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, -30, 100);
        carComList.Add(car.GetComponent<CarCom>());
        return root;
    }
    #endregion
    public void OnNext()
    {
        // Steps forward with wrap-around: with four cars, showId 3 goes back to 0.
        if (showId < carIds.Count - 1)
        {
            showId++;
        }
        else
        {
            showId = 0;
        }
        carBarCom.SetDefaultCar(showId);
    }

    public void OnPrev()
    {
        // Steps back with wrap-around: with four cars, showId 0 goes to 3.
        if (showId > 0)
        {
            showId--;
        }
        else
        {
            showId = carIds.Count - 1;
        }
        carBarCom.SetDefaultCar(showId);
    }

    public void OnBuy()
    {
        currentId = showId;
        // The label decides the branch: when it reads the localized "Use" the car is already owned
        // and only needs equipping, otherwise the car is bought.
        if (m_panel.CarGoldLbTxt.text != Mgr.localizationMgr.GetStr("Use"))
        {
            PlayerInfo.BuyCar(carIds[currentId]);
            m_panel.CarGoldLbTxt.text = Mgr.localizationMgr.GetStr("Use");

            m_panel.CoinImg.gameObject.SetActive(false);
            m_panel.BuyBtn.interactable = false;

            AnalyticsManager.inst.SetEvent("BuyCar", ((eCarType)(currentId + 1)).ToString());
        }
        else
        {
            m_panel.CoinImg.gameObject.SetActive(false);
            m_panel.BuyBtn.interactable = false;
        }
        // Both branches reach this point, so the shown car becomes the saved last car whether it
        // was bought or only equipped.
        PlayerInfo p = Mgr.saveMgr.Load<PlayerInfo>();
        // lastCarId is saved as the car id, which InitDefaultCar matches against carIds.
        p.lastCarId = carIds[currentId];
        Mgr.saveMgr.Save(p);
    }

    public void OnCancel()
    {
        Mgr.uiMgr.Close<CarShopPanel>(false);
    }

    public override void Close()
    {
        // Destroys all PoolManager pools, detaches the Buy, Next, Prev and drag handlers, and
        // empties the index lists so a later Init rebuilds them.
        PoolManager.Pools.DestroyAll();
        m_panel.BuyBtn.onClick.RemoveListener(OnBuy);
        m_panel.NextBtn.onClick.RemoveListener(OnNext);
        m_panel.PreBtn.onClick.RemoveListener(OnPrev);

        carBarCom.EndDragAc -= EndDragAc;
        carComList.Clear();
        carList.Clear();

        carIds.Clear();
        base.Close();
    }
}
