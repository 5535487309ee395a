/*
 * Shows a paged notice overlay whose layout and images come from remote files. Setup fetches
 * notice.json under the given path, reads its "android" entry as a folder name, then loads
 * config.yaml from that folder into _Data. Each image it finds starts its own download, and the
 * overlay is ready once every download has called back. Show can come before or after that point:
 * _Show and _IsReady together make sure CreateNotice runs once both are set. The overlay is a
 * top-level canvas holding one child per page, and a button's "close" action moves to the next
 * page or removes the whole overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pritaza
{
    public static class NoticeManager
    {
        // UI : anchor min, max
        private static readonly Dictionary<string, Vector2[]> ANCHOR = new Dictionary<string, Vector2[]> {
            { "center", new Vector2[] { new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f) } },
            { "top-left", new Vector2[] { new Vector2(0.0f, 1.0f), new Vector2(0.0f, 1.0f) } },
            { "top-right", new Vector2[] { new Vector2(1.0f, 1.0f), new Vector2(1.0f, 1.0f) } },
            { "bottom-left", new Vector2[] { new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f) } },
            { "bottom-right", new Vector2[] { new Vector2(1.0f, 0.0f), new Vector2(1.0f, 0.0f) } },
            { "top-center", new Vector2[] { new Vector2(0.5f, 1.0f), new Vector2(0.5f, 1.0f) } },
            { "bottom-center", new Vector2[] { new Vector2(0.5f, 0.0f), new Vector2(0.5f, 0.0f) } },
            { "middle-left", new Vector2[] { new Vector2(0.0f, 0.5f), new Vector2(0.0f, 0.5f) } },
            { "middle-right", new Vector2[] { new Vector2(1.0f, 0.5f), new Vector2(1.0f, 0.5f) } }
        };

        /// <summary>
        /// A button action: "open_url" keeps the URL string at action_args[0], while "close" has no
        /// arguments.
        /// </summary>
        public class NoticeAction
        {
            public string action_type { get; set; }
            public object[] action_args { get; set; }
        }

        public class NoticeImage
        {
            public Vector2 anchor_min { get; set; }
            public Vector2 anchor_max { get; set; }
            /// <summary>
            /// x and y become the anchored position and width and height become sizeDelta, so the
            /// Rect is an offset plus a size, not screen coordinates.
            /// </summary>
            public Rect size { get; set; }
            public Sprite image { get; set; }
        }

        public class NoticeButton
        {
            public NoticeImage image { get; set; }
            public List<NoticeAction> action { get; set; }
        }

        public class NoticePage
        {
            public List<NoticeImage> images { get; set; }
            public List<NoticeButton> buttons { get; set; }
        }

        public class NoticeData
        {
            public Vector2 screen_size { get; set; }
            public Vector2 page_size { get; set; }
            public List<NoticePage> page { get; set; }
        }

        /// <summary>
        /// _IsReady is set only after every image request has called back, and _Show records that
        /// Show was called; CreateNotice needs both.
        /// </summary>
        private static bool _IsReady = false;
        private static bool _Show = false;

        private static NoticeData _Data = null;

        /// <summary>
        /// Images started and finished downloading; they count up together, and readiness is
        /// reached when the finished count catches up.
        /// </summary>
        private static int _RequestCount = 0;
        private static int _RequestComplete = 0;

        /// <summary>
        /// Once loading has finished, later calls do nothing.
        /// </summary>
        public static void Setup(string path)
        {
            if (_IsReady)
                return;

            LoadVersion(path);
        }

        /// <summary>
        /// If loading is still running, only the flag is set, and OnReady builds the overlay later.
        /// </summary>
        public static void Show()
        {
            _Show = true;

            if (_IsReady)
            {
                CreateNotice();
            }
        }
        
        #region Data
        /// <summary>
        /// Runs when the last image callback arrives, and covers Show having been called before the
        /// data was ready.
        /// </summary>
        private static void OnReady()
        {
            if (_Show)
            {
                CreateNotice();
            }
        }

        /// <summary>
        /// With anchorMin equal to anchorMax, sizeDelta is the element's real size, and
        /// anchoredPosition places its pivot relative to that anchor point.
        /// </summary>
        private static void SetupRectTransform(RectTransform r, Vector2 anchor_min, Vector2 anchor_max, Vector2 pos, Vector2 size)
        {
            r.anchorMin = anchor_min;
            r.anchorMax = anchor_max;
            r.anchoredPosition = new Vector2(pos.x, pos.y);
            r.sizeDelta = new Vector2(size.x, size.y);
        }

        /// <summary>
        /// Builds one page as an inactive, centered panel of page size, with images first and
        /// buttons after. Children drawn later appear on top, so buttons sit above the background
        /// and images. A button's Image gets its sprite when this runs, so any image still
        /// downloading at that point shows up blank.
        /// </summary>
        private static GameObject CreateNoticePage(string name, Vector2 size, NoticePage page)
        {
            GameObject obj_page = new GameObject(name);
            {
                RectTransform rt = obj_page.AddComponent<RectTransform>();
                SetupRectTransform(rt, ANCHOR["center"][0], ANCHOR["center"][1], Vector2.zero, size);
            }
            if (page.images != null)
            {
                for (int i = 0; i < page.images.Count; i++)
                {
                    NoticeImage nt_image = page.images[i];
                    GameObject obj_image = new GameObject("image" + i);
                    {
                        RectTransform rt = obj_image.AddComponent<RectTransform>();
                        // Example: anchor "top-left", x 100, y -50, width 200, height 80 places a
                        // 200x80 image whose pivot is 100 units right of and 50 below the page's
                        // top-left corner.
                        SetupRectTransform(rt, nt_image.anchor_min, nt_image.anchor_max, new Vector2(nt_image.size.x, nt_image.size.y), new Vector2(nt_image.size.width, nt_image.size.height));
                        Image img = obj_image.AddComponent<Image>();
                        img.sprite = nt_image.image;
                    }
                    // Passing false keeps the local layout just set instead of converting it to
                    // keep the world position.
                    obj_image.transform.SetParent(obj_page.transform, false);
                }
            }

            if (page.buttons != null)
            {
                for (int i = 0; i < page.buttons.Count; i++)
                {
                    NoticeButton nt_button = page.buttons[i];
                    GameObject obj_btn = new GameObject("button" + i);
                    {
                        RectTransform rt = obj_btn.AddComponent<RectTransform>();
                        SetupRectTransform(rt, nt_button.image.anchor_min, nt_button.image.anchor_max, new Vector2(nt_button.image.size.x, nt_button.image.size.y), new Vector2(nt_button.image.size.width, nt_button.image.size.height));
                        Image img = obj_btn.AddComponent<Image>();
                        img.sprite = nt_button.image.image;
                        Button button = obj_btn.AddComponent<Button>();

                        // Gives the Button the image to tint for its normal, hover and pressed
                        // states.
                        button.targetGraphic = img;
                        if (nt_button.action != null)
                        {
                            for (int j = 0; j < nt_button.action.Count; j++)
                            {
                                // act is declared inside the loop, so each listener captures its
                                // own action and not the last one.
                                NoticeAction act = nt_button.action[j];
                                // action : open url
                                if (act.action_type.Equals("open_url"))
                                {
                                    button.onClick.AddListener(delegate {
                                        Application.OpenURL(act.action_args[0].ToString());
                                    });
                                }
                                // action : close
                                else if (act.action_type.Equals("close"))
                                {
                                    button.onClick.AddListener(delegate {
                                        // Unity's == reports a destroyed GameObject as null, so a
                                        // second click that lands after the page is gone does
                                        // nothing.
                                        if (obj_page != null)
                                        {
                                            GameObject destroy_obj = obj_page;
                                            Transform parent = obj_page.transform.parent;
                                            if (parent != null)
                                            {
                                                // Page objects are named by their index, so a close
                                                // on page "1" looks for sibling "2". If it exists it
                                                // is shown and opened, and page "1" is destroyed.
                                                int current_id = int.Parse(obj_page.name);
                                                int next_id = current_id + 1;
                                                Transform target_obj = parent.Find(next_id.ToString());
                                                if (target_obj != null)
                                                {
                                                    target_obj.gameObject.SetActive(true);
                                                    ScaleToOpen(target_obj.gameObject);
                                                }
                                                else
                                                {
                                                    // No next page exists, for example closing "2" of
                                                    // three pages, so the whole overlay root is
                                                    // destroyed along with its pages.
                                                    destroy_obj = parent.gameObject;
                                                }
                                            }
                                            GameObject.Destroy(destroy_obj);
                                        }
                                    });
                                }
                            }
                        }
                    }
                    obj_btn.transform.SetParent(obj_page.transform, false);
                }
            }

            // Pages start hidden, and only the first is shown by CreateNotice.
            obj_page.SetActive(false);
            return obj_page;
        }

        /// <summary>
        /// Builds a new overlay root each time it is called. The canvas gets a sorting order of
        /// 1000, and every page is built, but only page 0 is activated.
        /// </summary>
        private static void CreateNotice()
        {
            if (_Data == null)
                return;
            
            GameObject obj_ui = new GameObject("UINotice");
            {
                RectTransform rt = obj_ui.AddComponent<RectTransform>();

                Canvas canvas = obj_ui.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                canvas.sortingOrder = 1000; // 画面最上層
            
                CanvasScaler scaler = obj_ui.AddComponent<CanvasScaler>();
                scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                // A value of 1 scales the UI by screen height against the reference height from
                // config.yaml, whatever the aspect ratio.
                scaler.matchWidthOrHeight = 1.0f;
                scaler.referenceResolution = _Data.screen_size;

                obj_ui.AddComponent<GraphicRaycaster>();
            }

            if (_Data.page != null)
            {
                List<GameObject> pages = new List<GameObject>();
                for (int i = 0; i < _Data.page.Count; i++)
                {
                    // The index string given as the name is what the close handler parses to find
                    // the next page.
                    GameObject obj = CreateNoticePage(i.ToString(), _Data.page_size, _Data.page[i]);
                    obj.transform.SetParent(obj_ui.transform, false);
                    pages.Add(obj);
                }
                if (pages.Count > 0)
                {
                    pages[0].SetActive(true);
                    ScaleToOpen(pages[0]);
                }
            }
        }

        /// <summary>
        /// Sets the scale to zero and then passes the object to Tween.ScaleTo with a target of
        /// Vector3.one, 0.5 and "easeOutExpo".
        /// </summary>
        private static void ScaleToOpen(GameObject obj)
        {
            obj.transform.localScale = Vector3.zero;
            Tween.ScaleTo(obj, Vector3.one, 0.5f, null, null, "easeOutExpo", null);
        }

        /// <summary>
        /// First step of loading. On a successful decode, the "android" value names a subfolder,
        /// and LoadData is called with path/notice/&lt;value&gt;.
        /// </summary>
        private static void LoadVersion(string path)
        {
            WWWLoader.LoadURLDynamic(string.Format("{0}/notice.json", path), new WWWLoader.LoadURLData[]
            {
                new WWWLoader.LoadURLData
                {
                    action = (www, _) =>
                    {
                        // A body that does not decode to a Hashtable is logged, showing a
                        // placeholder if the text is empty, and loading stops there.
                        Hashtable html_data = MiniJSON.jsonDecode(www.text) as Hashtable;
                        if (html_data == null)
                        {
                            string text = "[IsNullOrEmpty]";
                            if (!string.IsNullOrEmpty(www.text))
                                text = www.text;
                            DebugEx.Log(string.Format("Notice: Error!! could not load => {0}", text));
                            return;
                        }

                        // Only the "android" entry is read. If it is missing or is not a string,
                        // loading stops here.
                        string platform = html_data["android"] as string;
                        if (platform == null)
                        {
                            DebugEx.Log(string.Format("Notice: Error!! platform {0} not found", "android"));
                            return;
                        }

                        string url = string.Format("{0}/notice/{1}", path, platform);
                        DebugEx.Log(string.Format("Notice: get version: {0}", url));
                        LoadData(url);
                    }
                }
            }, WWWLoader.Flag.IMMEDIATELY);
        }

        /// <summary>
        /// Parses config.yaml into _Data and starts one download per image, with file names taken
        /// as relative to path.
        /// </summary>
        private static void LoadData(string path)
        {
            WWWLoader.LoadURLDynamic(string.Format("{0}/config.yaml", path), new WWWLoader.LoadURLData[]
            {
                new WWWLoader.LoadURLData
                {
                    action = (www, _) =>
                    {
                        // _Data is set before any image arrives. Images are filled into the same
                        // NoticeImage objects when their downloads finish.
                        _Data = new NoticeData();

                        DataLoader data_loader = new YamlDataLoader();
                        data_loader.Setup();
                        // YamlDotNet deserializing to object yields dictionaries for mappings,
                        // lists for sequences and strings for scalars, which is why
                        // Convert.ToSingle is used below.
                        IDictionary data = data_loader.Get(www.text) as IDictionary;

                        float screen_width = 0;
                        float screen_height = 0;
                        float page_width = 0;
                        float page_height = 0;
                        // The non-generic IDictionary indexer returns null for a missing key, so
                        // any missing size stays 0.
                        if (data["screen_width"] != null)
                        {
                            screen_width = Convert.ToSingle(data["screen_width"]);
                        }
                        if (data["screen_height"] != null)
                        {
                            screen_height = Convert.ToSingle(data["screen_height"]);
                        }
                        if (data["page_width"] != null)
                        {
                            page_width = Convert.ToSingle(data["page_width"]);
                        }
                        if (data["page_height"] != null)
                        {
                            page_height = Convert.ToSingle(data["page_height"]);
                        }
                        _Data.screen_size = new Vector2(screen_width, screen_height);
                        _Data.page_size = new Vector2(page_width, page_height);

                        _Data.page = new List<NoticePage>();
                        if (data["content"] != null)
                        {
                            // content is a list of entries, each holding a "page" list. Each
                            // element of that list is an image, a background or a button, checked
                            // in that order.
                            List<object> content = data["content"] as List<object>;
                            for (int i = 0; i < content.Count; i++)
                            {
                                NoticePage nt_page = new NoticePage();
                                nt_page.images = new List<NoticeImage>();
                                nt_page.buttons = new List<NoticeButton>();
                                
                                IDictionary d_content = content[i] as IDictionary;
                                List<object> d_page = d_content["page"] as List<object>;
                                for (int j = 0; j < d_page.Count; j++)
                                {
                                    IDictionary d_elem = d_page[j] as IDictionary;
                                    // image
                                    if (d_elem["image"] != null)
                                    {
                                        IDictionary d_image = d_elem["image"] as IDictionary;
                                        nt_page.images.Add(ReadDataImage(d_image, path));
                                    }
                                    // background
                                    else if (d_elem["background"] != null)
                                    {
                                        // A background is turned into a centered image at 0,0 with
                                        // the full page width and height, then read like any other
                                        // image.
                                        Dictionary<object, object> d_image = new Dictionary<object, object>();
                                        d_image.Add("anchor", "center");
                                        d_image.Add("x", 0);
                                        d_image.Add("y", 0);
                                        d_image.Add("width", page_width);
                                        d_image.Add("height", page_height);
                                        d_image.Add("image", d_elem["background"].ToString());
                                        nt_page.images.Add(ReadDataImage(d_image, path));
                                    }
                                    // button
                                    else if (d_elem["button"] != null)
                                    {
                                        IDictionary d_button = d_elem["button"] as IDictionary;
                                        NoticeButton nt_button = new NoticeButton();
                                        nt_button.image = ReadDataImage(d_button, path);
                                        // Each action is either the plain string "close" or a
                                        // mapping with an "open_url" key. Any other mapping is
                                        // skipped.
                                        if (d_button["action"] != null)
                                        {
                                            nt_button.action = new List<NoticeAction>();
                                            List<object> d_actions = d_button["action"] as List<object>;
                                            for (int k = 0; k < d_actions.Count; k++)
                                            {
                                                NoticeAction action = new NoticeAction();
                                                // close
                                                if (d_actions[k].Equals("close"))
                                                {
                                                    action.action_type = "close";
                                                    nt_button.action.Add(action);
                                                }
                                                else
                                                {
                                                    IDictionary d_action = d_actions[k] as IDictionary;
                                                    // open_url
                                                    if (d_action["open_url"] != null)
                                                    {
                                                        action.action_type = "open_url";
                                                        action.action_args = new object[] { d_action["open_url"].ToString() };
                                                        nt_button.action.Add(action);
                                                    }
                                                }
                                            }
                                        }
                                        nt_page.buttons.Add(nt_button);
                                    }
                                }
                                _Data.page.Add(nt_page);
                            }
                        }
                    }
                }
            }, WWWLoader.Flag.IMMEDIATELY);
        }

        /// <summary>
        /// Called after each image callback. With three images, readiness arrives on the third
        /// call, and this is the only place _IsReady becomes true.
        /// </summary>
        private static void OnLoadComplete()
        {
            if (_RequestComplete >= _RequestCount)
            {
                _IsReady = true;
                OnReady();
            }
        }

        /// <summary>
        /// Builds the layout of an image or a button. The sprite is assigned later in the download
        /// callback, so the returned object has no sprite at first.
        /// </summary>
        private static NoticeImage ReadDataImage(IDictionary d, string path)
        {
            NoticeImage nt_image = new NoticeImage();

            string anchor = "center";
            if (d["anchor"] != null)
            {
                anchor = d["anchor"].ToString();
            }
            // An anchor name not found in ANCHOR throws KeyNotFoundException. A missing anchor
            // defaults to "center".
            nt_image.anchor_min = ANCHOR[anchor][0];
            nt_image.anchor_max = ANCHOR[anchor][1];

            nt_image.size = ReadDataRect(d);

            if (d["image"] != null)
            {
                // The count is raised before the request starts, so the pending total already
                // includes this image when its callback runs.
                _RequestCount++;
                string file = d["image"].ToString();
                ImageManager.RequestImage(file, "www", string.Format("{0}/{1}", path, file), (www_img, _) =>
                {
                    if (www_img.bytes != null)
                    {
                        // LoadImage replaces the 1x1 placeholder size and format with those of the
                        // decoded file, and returns false if the bytes cannot be decoded.
                        Texture2D texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
                        if (texture.LoadImage(www_img.bytes))
                        {
                            nt_image.image = ImageManager.GetSprite(texture);
                        }
                    }
                    // A failed download or decode still counts as finished. Such an image keeps a
                    // null sprite and does not hold back readiness.
                    _RequestComplete++;
                    OnLoadComplete();
                }, WWWLoader.Flag.IMMEDIATELY);
            }
            return nt_image;
        }

        /// <summary>
        /// Any of x, y, width or height that is missing defaults to 0.
        /// </summary>
        private static Rect ReadDataRect(IDictionary d)
        {
            float x = 0;
            float y = 0;
            float width = 0;
            float height = 0;
            if (d["x"] != null)
            {
                x = Convert.ToSingle(d["x"]);
            }
            if (d["y"] != null)
            {
                y = Convert.ToSingle(d["y"]);
            }
            if (d["width"] != null)
            {
                width = Convert.ToSingle(d["width"]);
            }
            if (d["height"] != null)
            {
                height = Convert.ToSingle(d["height"]);
            }

            return new Rect(x, y, width, height);
        }
        #endregion
    }
}
