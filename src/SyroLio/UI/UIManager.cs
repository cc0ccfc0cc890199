/*
 * LoadLevelImmidiatly takes the scene name from UISceneNameAttribute or the controller type's name
 * and loads that scene. It builds the root from a Resources prefab or an empty object, puts the
 * controller and its view component on it, stores any start args and adds a new canvas. Panels
 * come from PrefabFactory and are parented to a given object or to the canvas, which is found by
 * name or created on demand. A single clear, full-screen blocker can be shown on the canvas and
 * hidden again.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SyroLio.UI
{
    /// <summary>
    /// Loads the scene of a controller type and makes panels (popups) from their views.
    /// A scene load builds the root "Controller" (from the view file Resources/Scenes/&lt;Scene&gt;, else an empty RectTransform object)
    /// carrying the controller and its view, and the canvas root "UICanvas" (tag CanvasPopup) with its "PopupsAnchor".
    /// </summary>
    public static class UIManager
    {
        #region Constants
        private const string ScenesFolder = "Scenes/";
        private const string ControllerName = "Controller";
        private const string CanvasName = "UICanvas";
        private const string CanvasTag = "CanvasPopup";
        private const string PopupsAnchorName = "PopupsAnchor";
        private const string BlockerName = "UIBlocker";
        private const string ViewMemberName = "View";
        internal static readonly string[] PanelFolders = { "Popups/", "Prefabs/" };
        #endregion

        /// <summary>
        /// A scene load destroys the blocker, and Unity's null check then treats it as gone, so
        /// ShowBlocker makes a new one.
        /// </summary>
        private static GameObject _blocker;

        #region Scenes
        public static void Load(Type controllerType)
        {
            // No args reach the controller, so it starts through OnStart() without arguments.
            LoadLevelImmidiatly(controllerType);
        }

        public static void LoadLevelImmidiatly(Type controllerType, params object[] args)
        {
            var sceneName = GetSceneName(controllerType);
            SceneManager.LoadScene(sceneName);
            var root = CreateSceneRoot(sceneName);
            // A prefab root may already carry the controller; otherwise one is added.
            var controller = root.GetComponent(controllerType) as UIController;
            if (controller == null)
            {
                controller = (UIController)root.AddComponent(controllerType);
            }
            AttachView(controller);
            // An empty args array is not stored, which leaves the start args null and selects
            // OnStart().
            if (args != null && args.Length > 0)
            {
                controller.SetStartArgs(args);
            }
            CreateCanvas();
        }

        private static string GetSceneName(Type controllerType)
        {
            var attribute = (UISceneNameAttribute)Attribute.GetCustomAttribute(controllerType, typeof(UISceneNameAttribute));
            // Without the attribute, MainMenuController loads the scene MainMenuController.
            return attribute != null ? attribute.SceneName : controllerType.Name;
        }

        private static GameObject CreateSceneRoot(string sceneName)
        {
            GameObject root;
            var view = Resources.Load<GameObject>(ScenesFolder + sceneName);
            if (view != null)
            {
                root = Object.Instantiate(view);
            }
            else
            {
                root = new GameObject(ControllerName);
                root.AddComponent<RectTransform>();
            }
            // Renaming also removes the "(Clone)" name Instantiate gives a prefab copy.
            root.name = ControllerName;
            return root;
        }

        /// <summary>Adds the view component the controller names in its View field or property, and fills that member when empty.</summary>
        private static void AttachView(UIController controller)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var controllerType = controller.GetType();
            var field = controllerType.GetField(ViewMemberName, flags);
            // A View field that is not a Component is ignored. The property is tried only when
            // there is no usable field.
            if (field != null && !typeof(Component).IsAssignableFrom(field.FieldType))
            {
                field = null;
            }
            var property = field == null ? controllerType.GetProperty(ViewMemberName, flags) : null;
            if (property != null && !typeof(Component).IsAssignableFrom(property.PropertyType))
            {
                property = null;
            }
            var viewType = field != null ? field.FieldType : property != null ? property.PropertyType : null;
            // A controller with no Component-typed View member gets no view.
            if (viewType == null)
            {
                return;
            }
            // A view already on the root, for example from the prefab, is reused.
            var view = controller.GetComponent(viewType);
            if (view == null)
            {
                view = controller.gameObject.AddComponent(viewType);
            }
            // The member is filled only when empty. Unity's null check also counts a destroyed
            // view as empty.
            if (field != null && (field.GetValue(controller) as Object) == null)
            {
                field.SetValue(controller, view);
            }
            else if (property != null && property.GetSetMethod(true) != null && (property.GetValue(controller, null) as Object) == null)
            {
                property.SetValue(controller, view, null);
            }
        }
        #endregion

        #region Canvas
        private static GameObject CreateCanvas()
        {
            var canvas = new GameObject(CanvasName);
            canvas.AddComponent<RectTransform>();
            // The CanvasPopup tag must be defined in the project's tags, or this assignment
            // throws.
            canvas.tag = CanvasTag;
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            var anchor = new GameObject(PopupsAnchorName);
            anchor.AddComponent<RectTransform>();
            anchor.transform.SetParent(canvas.transform, false);
            return canvas;
        }

        private static GameObject GetCanvas()
        {
            // GameObject.Find sees only active objects, so an inactive UICanvas leads to a second
            // canvas being made.
            var canvas = GameObject.Find(CanvasName);
            return canvas != null ? canvas : CreateCanvas();
        }

        public static void ShowBlocker()
        {
            if (_blocker != null)
            {
                return;
            }
            _blocker = new GameObject(BlockerName);
            var rect = _blocker.AddComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            // Anchors 0 to 1 with a zero size delta stretch the blocker over the canvas. Its clear
            // Image still takes raycasts, so taps below it are blocked.
            rect.sizeDelta = Vector2.zero;
            _blocker.transform.SetParent(GetCanvas().transform, false);
            _blocker.AddComponent<Image>().color = Color.clear;
        }

        public static void HideBlocker()
        {
            if (_blocker != null)
            {
                // Destroy takes effect at the end of the frame, but clearing the field lets
                // ShowBlocker create a new blocker at once.
                Object.Destroy(_blocker);
            }
            _blocker = null;
        }
        #endregion

        #region Panels
        public static T CreatePanel<T>(GameObject parent, params object[] args) where T : Component
        {
            var panel = PrefabFactory.Create<T>(PanelFolders);
            // A null parent puts the panel on the canvas, creating one if none is found.
            panel.transform.SetParent((parent != null ? parent : GetCanvas()).transform, false);
            var controller = panel as UIController;
            // Only UIController panels take args; args passed to other components are dropped.
            if (controller != null && args != null && args.Length > 0)
            {
                controller.SetStartArgs(args);
            }
            return panel;
        }
        #endregion
    }
}
