/*
 * Loads UI prefabs under one shared "UIRoot" object and tracks the open panels, giving each
 * UIObject type a single instance. Init either finds an existing "UIRoot" or, for UGUI, builds a
 * camera-mode canvas with its camera, scaler, raycaster and event system. Init has to run before
 * any Add, because AddToRoot parents every prefab to uiRoot. Prefabs come from the cache manager
 * when it holds the lowercased name and otherwise from the asset manager. A single dimming mask is
 * shared by all panels: maskUIs is a stack of the panels that asked for it, and the mask sits just
 * under the newest one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CFramework
{
    public class UIManager : IUIManager
    {
        private IAssetManager assetMgr;
        private ICacheManager cacheMgr;
        public GameObject root;
        public GameObject uiRoot;
        public GameObject mask;
        public eUIType uiType;
        public Camera uiCam;
        public List<UIObject> m_currentUI = new List<UIObject>();
        public List<UIObject> maskUIs = new List<UIObject>();

        //uimanager需要依赖ilonaderManager、cacheManager、uinfoManager的实例来完成ui的加载工作，不需要依赖audiomanager或者inputmanager
        public UIManager(IAssetManager _assetMgr, ICacheManager _cacheMgr, eUIType _uiType)
        {
            assetMgr = _assetMgr;
            cacheMgr = _cacheMgr;
            uiType = _uiType;
        }

        public void Init()
        {
            // When a "UIRoot" already exists in the scene it is reused as is, with the canvas it
            // sits in, and no camera, canvas, scaler or event system is created here.
            uiRoot = GameObject.Find("UIRoot");
            //首先先看场景内是否存在uiroot根
            if (uiRoot == null)
            {
                //在ugui的状态下canvasroot存在则使用，不存在需要创建
                if (uiType == eUIType.UGUI)
                {
                    CreateUGUIRoot();
                }
            }
            else
            {
                // GetComponentInParent searches uiRoot and then its ancestors, so root becomes the
                // nearest canvas object above the existing UIRoot.
                root = uiRoot.GetComponentInParent<Canvas>().gameObject;
                uiCam = root.GetComponent<Canvas>().worldCamera;
            }
        }
        /// <summary>
        /// The canvas must be 720 wide; once the scaler drives it, width stays 720 and height
        /// becomes 720 * screenHeight / screenWidth, so a 1080x1920 screen gives 720x1280 and a
        /// 1080x2340 screen 720x1560.
        /// </summary>
        public bool IsInited() { return assetMgr.IsInited() && uiRoot != null && root.GetComponent<RectTransform>().sizeDelta.x == 720f; }
        public void Dispose() { }

        public Camera GetUICam()
        {
            return uiCam;
        }
        //会创建一个root节点，并且这个节点上会有canvas
        //在创建的过程中，需要对root节点设置canvas以及graphic ray组件
        private void CreateUGUIRoot()
        {
            // The steps below run in a fixed order: the Canvas goes on first, so the scaler and
            // the raycaster attach to the same canvas object, and uiRoot and uiCam are set here as
            // side effects.
            root = new GameObject("UI");
            //清除transform
            root.Reset();
            //这个root节点挂载一个dontdestroy组件，不然会被给销毁
            root.AddComponent<DontDestroyCom>();
            //创建canvas
            CreateCanvas(root);
            //创建canvas scaler组件
            CreateCanvasScaler(root);
            //创建root节点
            CreateRoot(root);
            //创建graphic raycaster
            CreateGraphicRay(root);
            //创建eventsystem组件
            CreateEventSystem(root);
        }

        #region UGUI具体创建
        //创建canvas并返回
        private Canvas CreateCanvas(GameObject r)
        {
            //创建canvas本身
            Canvas canvas = r.AddComponent<Canvas>();
            //设置为相机模式
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            //创建相机
            canvas.worldCamera = CreateUGUICamera(r);
            //plane distance 100
            canvas.planeDistance = 100;
            //排序为0层，无法对这个层级进行操作，任何ui都应该放在这个uiroot下
            canvas.sortingOrder = 0;

            //设置缩放
            RectTransform trans = canvas.gameObject.GetComponent<RectTransform>();
            trans.sizeDelta = new Vector2(720, 1280);
            return canvas;
        }

        // 创造quit
        public GameObject CreateQuit()
        {
              // Loads through the global Mgr.assetMgr as an eAssetType.Prefab rather than through
              // the injected assetMgr, and parents to root, the canvas, not uiRoot, so AddToRoot's
              // layer setting is not applied.
              GameObject quit = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "Quit"));
            quit.transform.SetParent(this.root.transform);
            quit.Reset();
            return quit;
        }

        //通用 给root增加一个相机返回这个相机
        private Camera CreateUGUICamera(GameObject r)
        {
            GameObject obj = new GameObject("UICamera");
            obj.transform.SetParent(r.transform, false);
            obj.Reset();

            // With the MainCamera tag, Camera.main can return this UI camera.
            obj.tag = "MainCamera";
            obj.transform.localPosition = new Vector3(0, 0, -1000);
            // Stores the new camera in uiCam, which is what GetUICam returns after a fresh build.
            uiCam = obj.AddComponent<Camera>();
            uiCam.clearFlags = CameraClearFlags.SolidColor;
            uiCam.backgroundColor = Color.black;
            uiCam.orthographic = true;
            uiCam.orthographicSize = 5f;
            uiCam.renderingPath = RenderingPath.VertexLit;
            return uiCam;
        }
        //装饰canvas
        private void CreateCanvasScaler(GameObject root)
        {
            CanvasScaler scaler = root.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(720, 1280);
            scaler.matchWidthOrHeight = 0;
            scaler.scaleFactor = 1;
            scaler.referencePixelsPerUnit = 100f;
        }
        //装饰canvas
        private void CreateRoot(GameObject r)
        {
            //创建真正存放UI的地方，在增加的时候是以ugui root为parent
            uiRoot = new GameObject("UIRoot");
            // Every prefab added later becomes a child of this object, so sibling order under it
            // decides draw order and the mask's position.
            uiRoot.transform.SetParent(r.transform);
            uiRoot.Reset();

        }
        //创建graphic raycaster
        private void CreateGraphicRay(GameObject r)
        {
            //挂载一个组件
            GraphicRaycaster ray = r.AddComponent<GraphicRaycaster>();
            ray.ignoreReversedGraphics = true;
            // With None, 2D and 3D colliders in front of the UI do not block UI raycasts.
            ray.blockingObjects = GraphicRaycaster.BlockingObjects.None;
        }
        //创建eventsystem
        private void CreateEventSystem(GameObject r)
        {
            //eventsystem 用于处理ui事件
            GameObject m_EventSystemObj = new GameObject("EventSystem");
            EventSystem system = m_EventSystemObj.AddComponent<EventSystem>();
            m_EventSystemObj.AddComponent<StandaloneInputModule>();
            // The event system is a child of the canvas object, so it is created and destroyed
            // along with it.
            m_EventSystemObj.transform.SetParent(r.transform);
        }
        #endregion
        //添加一个ui
        public T Add<T>() where T : UIObject, new()
        {
            //如果是已经存在于current里 就切换到这个ui界面并且返回T
            for (int i = 0; i < m_currentUI.Count; i++)
            {
                // Exact type match: a subclass instance does not count as T, so only one instance
                // of each exact type is kept, and a hidden one is shown again and returned.
                if (m_currentUI[i].GetType().Equals(typeof(T)))
                {
                    m_currentUI[i].Show();
                    return (T)m_currentUI[i];
                }
            }

            // The prefab name is the type's full, namespace-qualified name, which Add(string) then
            // lowercases for lookup.
            T uiObj = new T();
            //读取对应参数
            GameObject go = Add(uiObj.GetType().ToString());
            //取出配置文件进行赋值
            UIConfigData uiData = UIConfig.GetUIConfig<T>();
            //如果有动画则播放动画
            if (uiData != null && uiData.m_inEffects.Count > 0)
            {
                UIPanelTweenCtrl.PushTweenInHandler(go, uiData.m_inEffects);
            }
            // m_go is assigned before Init so Init can reach the instantiated prefab.
            uiObj.m_go = go;
            uiObj.Init();

            m_currentUI.Add(uiObj);

            return uiObj;
        }
        //如果ui需要加上mask和close逻辑，则需要设置maskbutton
        public GameObject CreateMask()
        {
            //如果mask不为null，直接返回
            if (this.mask != null)
            {
                // Only one mask exists at a time; AddMask positions it for each new panel.
                return this.mask;
            }

            //无论何时 全局只会存在一个mask
            this.mask = new GameObject("Mask");

            GameObject bgMask = new GameObject("BG");
            bgMask.transform.SetParent(this.mask.transform);
            bgMask.transform.localPosition = Vector3.zero;
            bgMask.transform.localScale = Vector3.one;

            //首先为这个node增加一个image组件并填充color 半透明黑色
            var image = bgMask.AddComponent<Image>();
            image.color = new Color(0, 0, 0, 0.5f);
            // 720x1280 matches the canvas reference resolution, so the tint covers the whole
            // design area.
            image.rectTransform.sizeDelta = new Vector2(720.0f, 1280.0f);
            // image接收射线，阻挡下层的点击
            image.raycastTarget = true;

            //增加到这个root里 
            AddToRoot(mask, this.GetLayer());
            return this.mask;
        }
        //获取ui
        public T Get<T>() where T : UIObject
        {

            for (int i = 0; i < m_currentUI.Count; i++)
            {
                if (m_currentUI[i].GetType().Equals(typeof(T)))
                {
                    // Returns the first instance of exactly type T, or null when none is open.
                    return (T)m_currentUI[i];
                }
            }
            return null;
        }
        //关闭ui
        public void Close<T>(bool force = false) where T : UIObject
        {
            T var = this.Get<T>();
            if (var != null)
            {
                this.Close(var, force);
            }
        }

        private void Close(UIObject ui, bool force = false)
        {
            // Unless forced, a system UI is only hidden and stays in m_currentUI, so a later
            // Add<T> shows that same instance again.
            if (ui.isSystemUI && !force)
            {
                ui.Hide();
                return;
            }
            else
            {
                // Removing from m_currentUI does not touch maskUIs; CloseMask is a separate call.
                m_currentUI.Remove(ui);
                ui.Close();
            }
        }

        #region LuaPanel

        public UILuaPanel AddLuaPanel(string name)
        {
            // No check for an already open panel of this name, so adding the same name twice
            // creates two panels, and Get(name) returns the earlier one.
            GameObject uiObj = Add(name);
            UILuaPanel uiLuaObj = new UILuaPanel();
            uiLuaObj.m_go = uiObj;
            uiLuaObj.Init();
            // name is set after Init, so it is not yet assigned while Init runs.
            uiLuaObj.name = name;

            m_currentUI.Add(uiLuaObj);
            return uiLuaObj;
        }
        #endregion

        //加入一个预设，先查找cache下是否缓存过这个ui图
        public GameObject Add(string name)
        {
            return Add(name, GetLayer());
        }

        //加入一个指定layer的预设
        public GameObject Add(string name, int layer)
        {
            GameObject ui = null;
            if (cacheMgr.GetResource(name.ToLower()) != null)
            {
                ui = (GameObject)UnityEngine.Object.Instantiate(cacheMgr.GetResource(name.ToLower()));
            }
            else
            {
                ui = GameObject.Instantiate(assetMgr.LoadFromResource<GameObject>(eAssetType.UI, name.ToLower()));
            }
            ui.name = name;
            //创建预设并加入到uiroot下，并且设置renderlayer
            AddToRoot(ui, layer);

            return ui;
        }

        private void AddToRoot(GameObject ui, int layer)
        {
            //默认认为以创建好了 不加任何的组件 并且uiroot已经有cam和root了
            ui.transform.SetParent(uiRoot.transform);
            // SetParent keeps the world position, so local position and scale are reset afterwards
            // to place the panel at the root's origin.
            ui.transform.localPosition = Vector3.zero;
            ui.transform.localScale = Vector3.one;
            // Applies the UI layer to each object IterateGameObject visits from ui.
            UnityExtension.IterateGameObject(ui, (go) => {
                go.layer = layer;
            });
        }

        //获取一个当前的lua界面
        public UILuaPanel Get(string name)
        {

            for (int i = 0; i < m_currentUI.Count; i++)
            {
                // Uses is, so subclasses of UILuaPanel match here, while CloseLuaPanel compares
                // the exact type.
                if (m_currentUI[i] is UILuaPanel)
                {
                    if (((UILuaPanel)m_currentUI[i]).name.Equals(name))
                    {
                        return (UILuaPanel)m_currentUI[i];
                    }
                }
            }
            return null;
        }
        //通过名称关闭一个luapanel
        public void CloseLuaPanel(string name)
        {
            // Walks backwards, so the most recently added panel with this name is the one closed,
            // and the loop stops after one match.
            for (int i = m_currentUI.Count - 1; i > -1; i--)
            {
                if (i > m_currentUI.Count - 1)
                {
                    continue;
                }
                if (m_currentUI[i].GetType().Equals(typeof(UILuaPanel)))
                {
                    if (((UILuaPanel)m_currentUI[i]).name.Equals(name))
                    {
                        UIObject ui = m_currentUI[i];
                        m_currentUI.Remove(ui);
                        ui.Close();
                        break;
                    }
                }
            }
        }
        //获取ui需要的图层
        private int GetLayer() { return LayerMask.NameToLayer("UI"); }

        //增减mask
        // 所有需要mask的ui 需要在私有列表中缓存住调用此函数的obj而不是目标插入的obj缓存
        // 当列表大于1时显示最后缓存的obj，等于0时释放掉mask
        public void AddMask(UIObject uiObj)
        {
            // 目标mask创建
            GameObject go = CreateMask();

            // 需要将mask的层级置于最高
            go.transform.SetSiblingIndex(999);

            // 目标界面的index
            int index = uiObj.m_go.transform.GetSiblingIndex();

            // 确认mask的层级
            go.transform.SetSiblingIndex(index);

            // 将这个ui缓存到maskUIs中
            maskUIs.Add(uiObj);
        }

        public void CloseMask(UIObject uiObj)
        {
            // 仅当mask还存在 且界面也存在时才进行隐藏操作
            if (maskUIs.Count > 0 && maskUIs.Contains(uiObj))
            {
                // Removes the first matching entry; the mask then follows whichever panel is now
                // last in the list.
                maskUIs.Remove(uiObj);

                // 还存在具备mask的界面 就将mask跟踪到下一个界面
                if (maskUIs.Count > 0)
                {
                    // 目标obj
                    UIObject go = maskUIs[maskUIs.Count - 1];
                    // As in AddMask, the mask goes last first, so the index read below puts it just
                    // under the panel.
                    mask.transform.SetSiblingIndex(999);

                    // 目标界面的index
                    int index = go.m_go.transform.GetSiblingIndex();

                    // 将mask移动到目标界面的层级
                    mask.transform.SetSiblingIndex(index);
                }
                else
                {
                    // Destroy takes effect at the end of the frame, and clearing the field makes
                    // the next CreateMask build a new mask.
                    GameObject.Destroy(this.mask);
                    this.mask = null;
                }
            }
        }

        //关闭全部UI
        public void ClearAll()
        {
            // Iterates backwards because Close removes entries. System UIs are not forced, so they
            // are only hidden and remain in the list.
            for (int i = m_currentUI.Count - 1; i > -1; i--)
            {
                Close(m_currentUI[i]);
            }
        }
    }
}
