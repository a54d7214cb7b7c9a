using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Core.ScreensController
{
    /// <summary>
    /// A screen with its own view. The view is loaded on Init() (Show() inits when needed) and
    /// goes with the scene: after a scene change the screen is no longer initialised and the next
    /// Show() builds a fresh view.
    /// </summary>
    public abstract class ScreenComponent
    {
        protected GameObject _clip;

        private readonly string _name;
        private string _prefabPath;
        private bool _isInit;
        private bool _isShow;

        protected ScreenComponent(string name, int depth)
        {
            _name = name;
        }

        /// <summary>
        /// Names the view (SetBundlPrefab) before it is loaded.
        /// </summary>
        public virtual void PreInit()
        {
        }

        /// <summary>
        /// The view is the Resources prefab "bundle/name".
        /// </summary>
        protected void SetBundlPrefab(string bundle, string name)
        {
            _prefabPath = bundle + "/" + name;
        }

        protected virtual void InitChilds()
        {
        }

        protected virtual void DestructChilds()
        {
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        public virtual void OnCompleteShow()
        {
        }

        public void Init()
        {
            if (IsInit())
            {
                return;
            }

            PreInit();
            if (_prefabPath != null)
            {
                _clip = GOManager.LoadFromResources(_prefabPath);
            }
            else
            {
                _clip = new GameObject(string.IsNullOrEmpty(_name) ? GetType().Name : _name);
            }

            _clip.SetActive(false);
            _isShow = false;
            _isInit = true;
            InitChilds();
        }

        public void Show()
        {
            if (!IsInit())
            {
                Init();
            }

            _clip.SetActive(true);
            _isShow = true;
            OnShow();
            OnCompleteShow();
        }

        public void Hide()
        {
            if (!IsShow())
            {
                return;
            }

            _clip.SetActive(false);
            _isShow = false;
            OnHide();
        }

        public void Destruct()
        {
            if (!IsInit())
            {
                return;
            }

            DestructChilds();
            GOManager.Destroy(_clip);
            _clip = null;
            _isInit = false;
            _isShow = false;
        }

        public bool IsInit()
        {
            return _isInit && _clip != null;
        }

        public bool IsShow()
        {
            return _isShow && IsInit();
        }
    }
}
