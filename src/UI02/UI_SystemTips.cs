/*
 * Provides one shared notice layer with three parts: a modal dialog with one or two buttons, a
 * pool of animated toast cards, and a spinning wait indicator. Callers reach it through
 * GetInstance, and S_Init hands each helper its named child transform. Every show method reopens
 * the shared view and raises it to sibling index 2000 so it draws over its siblings. Dialog
 * buttons run the stored callback, toast cards return to the pool when their tween ends, and the
 * spinner turns through a self-restarting coroutine until its flag is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UI00;
using UnityEngine;
using UnityEngine.UI;


namespace UI02
{
    /// <summary>
    /// 系统提示
    /// </summary>
    public class UI_SystemTips : UI_Base
    {
        /// <summary>
        /// When set, S_GetPrefabPath returns this instead of the built-in prefab path.
        /// </summary>
        public static string prefabPath;
        /// <summary>
        /// When non-null, S_GetParent returns this instead of o_uiLayer_4front.
        /// </summary>
        public static Transform parent;
        /// <summary>
        /// 清除静态对象
        /// </summary>
        public static void S_DestroyInstance()
        {
            if(_instance!=null&&_instance.rectTransform!=null)
            {
                GameObject.Destroy(_instance.rectTransform.gameObject);
            }
        }
        #region override
        protected override string S_GetPrefabPath()
        {
            if (prefabPath != null)
                return prefabPath;
            return "UI02_View/Resources/UI02/UI_SystemTips/UI_SystemTips.prefab";
        }

        protected override Transform S_GetParent()
        {
            if (parent != null)
                return parent;
            else
                return UI_Base.o_uiLayer_4front;
        }
        #endregion
        #region factory
        private static UI_SystemTips _instance;
        /// <summary>
        /// 单例对象
        /// </summary>
        public static UI_SystemTips GetInstance()
        {
            // Also fetches again when the cached view's rectTransform has been destroyed (Unity
            // objects compare equal to null then), so a torn-down view is replaced on the next
            // call.
            if (_instance == null || _instance.rectTransform == null)
            {
                _instance = Get<UI_SystemTips>();
            }
            return _instance;
        }
        #endregion
        #region S_Init()
        /// <summary>
        /// The helpers cannot be used until S_Init passes them their child transforms.
        /// </summary>
        public C_TipsView o_TipsView = new C_TipsView();
        public C_ToastManager o_Toast = new C_ToastManager();
        public C_TipsWait o_TipsWait = new C_TipsWait();
        protected override void S_Init()
        {
            rectTransform.gameObject.SetActive(true);
            // A zero sizeDelta makes the rect exactly the area spanned by its anchors.
            rectTransform.sizeDelta = Vector2.zero;
            // The prefab root must contain children named "tipsView", "toast" and "tipsWait".
            o_TipsView.S_Init(GetControl<Transform>("tipsView", rectTransform));
            o_Toast.S_Init(GetControl<RectTransform>("toast", rectTransform));
            o_TipsWait.S_Init(GetControl<RectTransform>("tipsWait", rectTransform));
        }
        #endregion
        #region S_Close()
        public override void S_Close()
        {
            base.S_Close();
        }
        #endregion
        /// <summary>
        /// Single-button dialog: endEvent runs with no argument when confirm2Button is pressed.
        /// </summary>
        public void S_TipsView(string title, string content, System.Action endEvent = null)
        {
            o_TipsView.S_ShowMessage(null, title, content, endEvent);
        }
        /// <summary>
        /// Two-button dialog: endEvent gets true for confirm and false for cancel.
        /// </summary>
        public void S_TipsView2(string title, string content, System.Action<bool> endEvent)
        {
            o_TipsView.S_ShowMessage2(null, title, content, endEvent);
        }
        public void S_Toast(string content)
        {
            // Start point is the horizontal centre, a quarter of the screen height below the
            // bottom edge (integer division for y). At 1920x1080 that is (960, -270, 0), and lerp
            // 0.5 sends the card halfway toward the template's position.
            o_Toast.S_ShowMessage((new Vector3(Screen.width / 2f, -Screen.height / 4, 0)), content, 30, 0.5f, 1.5f);
        }

        public void S_TipsWaitOpen(string title)
        {
            // The null transform is ignored; C_TipsWait.S_Open(Transform, string) forwards only
            // the title.
            o_TipsWait.S_Open(null, title);
        }
        public void S_TipsWaitClose()
        {
            o_TipsWait.S_Close();
        }




        [System.Serializable]
        public class C_TipsView
        {
            /// <summary>
            /// startupButton holds the transform from the last show call; it is handed to the close
            /// animation and then cleared.
            /// </summary>
            Transform root, startupButton;
            Text content, title;
            Button cancelButton, confirmButton, confirm2Button;
            /// <summary>
            /// o_EndEvent serves the two-button layout and o_EndEvent2 the single-button one; each
            /// show method sets only its own.
            /// </summary>
            private System.Action<bool> o_EndEvent;
            private System.Action o_EndEvent2;
            internal void S_Init(Transform transform)
            {
                root = transform;
                content = UI_SystemTips.GetInstance().GetControl<Text>("view/content",transform);
                title = UI_SystemTips.GetInstance().GetControl<Text>("view/title", transform);
                confirm2Button = UI_SystemTips.GetInstance().GetControl<Button>("view/confirm2Button", transform);
                confirmButton = UI_SystemTips.GetInstance().GetControl<Button>("view/confirmButton", transform);
                cancelButton = UI_SystemTips.GetInstance().GetControl<Button>("view/cancelButton", transform);
                // Cancel passes false. Here startupButton is cleared after the callback runs,
                // while the confirm handlers clear it first.
                cancelButton.onClick.AddListener(() =>
                {
                    GallaVan.UI_Main_Extend.S_AnimtionCloseView(root, startupButton, 0.4f);
                    o_EndEvent?.Invoke(false);
                    startupButton = null;
                });
                confirmButton.onClick.AddListener(() =>
                  {
                      GallaVan.UI_Main_Extend.S_AnimtionCloseView(root.transform, startupButton, 0.4f);
                      startupButton = null;
                      o_EndEvent?.Invoke(true);
                  });
                confirm2Button.onClick.AddListener(() =>
                {
                    GallaVan.UI_Main_Extend.S_AnimtionCloseView(root.transform, startupButton, 0.4f);
                    startupButton = null;
                    o_EndEvent2?.Invoke();
                });

                // Stays hidden until a show method animates it open.
                root.gameObject.SetActive(false);
            }

            /// <summary>
            /// 提示界面
            /// </summary>
            public void S_ShowMessage2(Transform startupButton, string title, string message, System.Action<bool> endEvent, bool z面板是否可点击 = true, bool z关闭按钮是否可见 = true)
            {
                // Each call replaces the stored callback, so if a dialog is shown while another is
                // open, the earlier caller's callback is lost.
                UI_SystemTips.GetInstance().S_Open(null, false);
                GallaVan.UI_Main_Extend.S_AnimtionOpenView(root, startupButton, 0.4f);
                this.startupButton = startupButton;
                // Raising both the view and the dialog root to index 2000 moves them to the last
                // sibling position, so they draw over earlier siblings.
                UI_SystemTips.GetInstance().rectTransform.SetSiblingIndex(2000);
                root.SetSiblingIndex(2000);
                this.title.text = (title);
                this.content.text = message ;
                o_EndEvent = endEvent;
                // Shows cancel and confirm and hides the single confirm2Button.
                cancelButton.gameObject.SetActive(true);
                confirmButton.gameObject.SetActive(true);
                confirm2Button.gameObject.SetActive(false);
            }
            public void S_ShowMessage(Transform startupButton, string title, string content, System.Action endEvent, bool z面板是否可点击 = true, bool z关闭按钮是否可见 = true)
            {
                UI_SystemTips.GetInstance().S_Open(null, false);
                GallaVan.UI_Main_Extend.S_AnimtionOpenView(root, startupButton, 0.4f);
                this.startupButton = startupButton;
                UI_SystemTips.GetInstance().rectTransform.SetSiblingIndex(2000);
                root.SetSiblingIndex(2000);
                this.title.text = title;
                this.content.text = content;
                o_EndEvent2 = endEvent;
                // Mirror of S_ShowMessage2: only confirm2Button is visible.
                cancelButton.gameObject.SetActive(false);
                confirmButton.gameObject.SetActive(false);
                confirm2Button.gameObject.SetActive(true);
            }
            /// <summary>
            /// The keys "cancel", "confirm" and "systemHints" must be present, or the lookup
            /// throws. Each button's first child must carry its label Text. A later show call
            /// overwrites the title set here.
            /// </summary>
            internal void SetLanguage(Dictionary<string, string> dic)
            {
                cancelButton.transform.GetChild(0).GetComponent<Text>().text = dic["cancel"];
                confirmButton.transform.GetChild(0).GetComponent<Text>().text = dic["confirm"];
                confirm2Button.transform.GetChild(0).GetComponent<Text>().text = dic["confirm"];
                title.text = dic["systemHints"];
            }

        }
        [System.Serializable]
        public class C_ToastManager
        {
            /// <summary>
            /// Created on first use as a sibling of the template, so cloned cards share its parent.
            /// </summary>
            RectTransform cardFather;
            /// <summary>
            /// 预制
            /// </summary>
            RectTransform toastCardRoot;
            /// <summary>
            /// The template's world position, captured at init; toasts drift toward it.
            /// </summary>
            private Vector3 defInitPosi;
            /// <summary>
            /// S_Init must run before the first read, because toastCardRoot.parent is used when the
            /// container is created.
            /// </summary>
            internal RectTransform CardFather
            {
                get
                {
                    if (cardFather == null)
                    {
                        cardFather = new GameObject("C_HintsCardFather", typeof(RectTransform)).GetComponent<RectTransform>();
                        cardFather.SetParent(toastCardRoot.parent);
                    }
                    return cardFather;

                }
            }
            /// <summary>
            /// 预制体
            /// </summary>
            internal void S_Init(RectTransform toastCardRoot)
            {
                this.toastCardRoot = toastCardRoot;
                toastCardRoot.gameObject.SetActive(false);
                defInitPosi = this.toastCardRoot.position;
            }
            /// <summary>
            /// Idle cards. A card leaves in GetCard and comes back through its deathEvent.
            /// </summary>
            List<C_ToastCard> cardDeathList = new List<C_ToastCard>();
            ///  <summary>
            ///  获得卡片
            ///  </summary>
            private C_ToastCard GetCard()
            {
                // When empty, the pool grows by three clones. Cards are never destroyed, so the
                // total equals the peak number of toasts on screen at once, rounded up to a
                // multiple of three.
                if (cardDeathList.Count == 0)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        RectTransform transform = GameObject.Instantiate(toastCardRoot);
                        transform.SetParent(CardFather);
                        C_ToastCard item = new C_ToastCard();
                        item.S_Init(transform);
                        cardDeathList.Add(item);
                    }
                }
                // Takes from the front while returned cards are appended, so idle cards are reused
                // in first-in, first-out order.
                C_ToastCard card = cardDeathList[0];
                cardDeathList.RemoveAt(0);
                return card;
            }
            /// <summary>
            /// 三维世界坐标
            /// </summary>
            public C_ToastManager.C_ToastCard S_ShowMessage3d(Vector3 objPosi, string content, int fontSize = 30, float lerp = 0.5f, float time = 1.5f)
            {
                // Needs a camera tagged MainCamera; Camera.main is null otherwise.
                Vector3 uiPosi = Camera.main.WorldToScreenPoint(objPosi);
                return S_ShowMessage(uiPosi, content, fontSize, lerp, time);
            }

            /// <summary>
            /// 三维屏幕坐标
            /// </summary>
            public C_ToastManager.C_ToastCard S_ShowMessage(Vector3 uiPosi, string content, int fontSize = 30, float lerp = 0.5f, float time = 1.5f)
            {
                Vector3 startPosi = uiPosi;
                // Example: start (960,-270), template (960,540), lerp 0.5 gives a target of
                // (960,135).
                Vector3 targetPosi = Vector3.Lerp(startPosi, defInitPosi, lerp);
                return S_ShowMessage(startPosi, targetPosi, content, fontSize, time);
            }
            private C_ToastManager.C_ToastCard S_ShowMessage(Vector3 startPosi, Vector3 targetPosi, string comtent, int fontSize = 30, float time = 1.5f)
            {
                UI_SystemTips.GetInstance().S_Open(null,false);
                UI_SystemTips.GetInstance().rectTransform.SetSiblingIndex(2000);
                C_ToastCard nn = GetCard();
                nn.root.gameObject.SetActive(true);
                // The large index clamps to the last position, so the newest card draws above
                // older ones.
                nn.root.SetSiblingIndex(100000);
                // Reassigned on every use so the closure holds this card; it hides the card and
                // returns it to the pool.
                nn.deathEvent = () =>
                {
                    nn.root.gameObject.SetActive(false);
                    cardDeathList.Add(nn);
                };
                return nn.S_ShowMessage(startPosi, targetPosi, comtent, fontSize, time);
            }
            public class C_ToastCard
            {
                /// <summary>
                /// Invoked once with true after the fade-out and then cleared, so it must be set
                /// again for each use.
                /// </summary>
                public System.Action<bool> d_EndEvent;
                internal System.Action deathEvent;
                internal RectTransform root;
                Text content;
                Outline outline;
                Image image;
                bool o_转场是否开启;
                private Vector3 defInitPosi;
                internal void S_Init(RectTransform root)
                {
                    this.root = root;
                    content = UI_SystemTips.GetInstance().GetControl<Text>("content",root);
                    // The Outline may be missing, which is why S_ShowMessage checks it for null.
                    outline = UI_SystemTips.GetInstance().GetControl<Outline>("content", root);
                    image = UI_SystemTips.GetInstance().GetControl<Image>("image", root);
                    defInitPosi = this.root.position;
                    this.root.gameObject.SetActive(false);
                }
                internal C_ToastManager.C_ToastCard S_ShowMessage(Vector3 startPosi, Vector3 targetPosi, string comtent, int fontSize = 30, float time = 1.5f)
                {

                    root.gameObject.SetActive(true);
                    this.content.text = comtent;
                    this.content.fontSize = fontSize;
                    if (outline != null)
                        outline.effectDistance = Vector2.one * fontSize / 30;
                    float contentWidth = this.content.preferredWidth;
                    // Each size step is fontSize*4/3. At size 30 with preferredWidth 200, the
                    // width is (100+3)*40 = 4120 and the height is 80.
                    root.sizeDelta = new Vector2((contentWidth / 2 + 3) * (fontSize + fontSize / 3f), 2 * (fontSize + fontSize / 3f));
                    image.transform.localScale = Vector3.one * fontSize / 30f;
                    // Places the image at the card's left edge.
                    image.transform.localPosition = new Vector3(-root.sizeDelta.x / 2, 0);

                    root.position = startPosi;
                    // First phase: over 0.4 s the card grows from 0.4 to full scale and moves to
                    // the target with overshoot.
                    root.localScale = Vector3.one * 0.4f;
                    root.DOMove(targetPosi, 0.4f).SetEase(Ease.OutBack);
                    var tw = root.DOScale(Vector3.one, 0.4f);
                    tw.OnComplete(() =>
                    {
                        // Second phase repeats the same displacement: end = target + (target -
                        // start). From start (960,-270) and target (960,135) it ends at (960,540),
                        // shrinking to 0.7 over `time` seconds.
                        var endPosi = targetPosi * 2 - startPosi;
                        root.DOMove(endPosi, time).SetEase(Ease.OutBack);
                        tw = root.DOScale(Vector3.one * 0.7f, time).SetEase(Ease.InBack);
                        tw.OnComplete(() =>
                        {
                            root.gameObject.SetActive(false);
                            tw = null;
                            if (d_EndEvent != null)
                            {
                                d_EndEvent(true);
                                d_EndEvent = null;
                            }
                            // The manager assigns deathEvent before calling this method; it hides
                            // the card and returns it to the pool.
                            deathEvent();
                        });
                    });
                    return this;
                }
            }
        }
     
        public class C_TipsWait
        {
            private Transform transform;
            Text text;
            Image rotateImage;
            bool isRotate;
            /// <summary>
            /// Children "text" and "rotateImage" must exist; if one is missing, Find returns null
            /// and GetComponent throws.
            /// </summary>
            internal void S_Init(Transform transform)
            {
                this.transform = transform;
                this.text = transform.Find("text").GetComponent<Text>();
                this.rotateImage = transform.Find("rotateImage").GetComponent<Image>();
                transform.gameObject.SetActive(false);
            }

            public void S_Open(Transform tt,string title)
            {
                  S_Open(title);
            }
            /// <summary>
            /// Each open starts its own coroutine chain, so opening twice without closing runs two
            /// chains, each adding rotation.
            /// </summary>
            public void S_Open(string title)
            {
                UI_SystemTips.GetInstance().S_Open(null, false);
                UI_SystemTips.GetInstance().rectTransform.SetSiblingIndex(2000);
                text.text = title;
                transform.gameObject.SetActive(true);
                isRotate = true;
                mono.StartCoroutine(I_KK());
            }
            public void S_SetTitle(string title)
            {
                text.text = title;
            }
            public void S_Close()
            {
                transform.gameObject.SetActive(false);
                // Clearing the flag ends the coroutine chain at its next check.
                isRotate = false;
            }
            IEnumerator I_KK()
            {
                if (!isRotate)
                    yield break;

                // Turns 100 degrees per second about Z, scaled by deltaTime so the speed does not
                // depend on frame rate.
                rotateImage.transform.eulerAngles += Time.deltaTime*Vector3.forward* 100 ;
                // Resumes on a later frame, then starts the next step as a new coroutine instead
                // of looping.
                yield return new WaitForSeconds(0f);
                mono.StartCoroutine(I_KK());
            }
        }
    }
}
