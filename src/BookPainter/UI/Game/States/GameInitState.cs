/*
 * First state of the game scene. OnStart unloads textures, advances the load bar and defers
 * StartLogic through a zero-delay call. StartLogic stores the scene names, starts the menu music
 * and queues LoadSceneResourcesCommand with TaskManager. When that command completes, the handler
 * places one Image per piece, and a coroutine builds and registers a controller for each
 * configured draw tool. After a half-second wait the coroutine applies saved paint statistics and
 * moves to GameReadyState.
 */
using System.Collections;
using System.Collections.Generic;
using BookPainter.Domain.Configs;
using BookPainter.States;
using BookPainter.UI.Components;
using BookPainter.UI.Game.Commands;
using BookPainter.UI.Game.Components;
using BookPainter.UI.Game.Domain;
using BookPainter.UI.Managers;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;
using BookPainter.UI.ThemeScene;
using BookPainter.Commands;
using BookPainter.UI.SaleMenu;

namespace BookPainter.UI.Game.States
{
    public class GameInitState : GameState
    {
        /// <summary>
        /// Kept for StartLogic, which reads names from it and passes the whole array to the load
        /// command.
        /// </summary>
        private object[] _args;

        protected override void OnStart(object[] args)
        {
            
            base.OnStart(args);

            _args = args;

            PatchManager.instance.UnloadTextures();

            ScreenFaderController.Instance.IncreaseLoadBar();

            // With zero delay, StartLogic runs from DelayCallManager and not inside this OnStart.
            DelayCallManager.Instance.DelayMethodCall(StartLogic        ,0);
            
        }

        private void StartLogic()
        {
            // Position 0 holds the controller. With the default start, this gives CurrentSceneName
            // "LocationFarm_27" and ThemeSceneName "MapFarm".
            Controller.Model.CurrentSceneName = _args[1] as string;
            Controller.Model.ThemeSceneName = _args[2] as string;
            MonoSingleton<FMODWrapper>.Instance.PlayMusic("event:/MUSIC/music_menu");

            MonoSingleton<TaskManager>.Instance.Add<LoadSceneResourcesCommand>(_args);
            MonoSingleton<TaskManager>.Instance.TaskCompleted += OnResourcesLoad;
        }

        private void OnResourcesLoad(StateCommand command)
        {
            // TaskCompleted fires for every task, so only the load command is handled, and the
            // handler removes itself so it runs once.
            if (command is LoadSceneResourcesCommand)
            {
                MonoSingleton<TaskManager>.Instance.TaskCompleted -= OnResourcesLoad; 
                // Sprites are placed before the tools are built, and both happen only after
                // loading has completed.
                PlaceSprites();
				StartCoroutine(InitToolPanel(command));
            }
        }

		IEnumerator InitToolPanel(StateCommand command)
		{
			foreach (var model in AppConfig.DrawToolsConfig.Models)
			{
				// Registering right away subscribes the tool's ToolSelect before its panel and
				// Init are set.
				var controller =  GameDrawToolController.Create(Controller.GameObject, model);
				Controller.AddDrawController(controller);
				
				if (model.ToolType == ToolType.Pencil)
				{
					controller.ToolPanel = Controller.View.PencilsList;
                    // This runs the setter, and so Calculate, before this tool's Init below; if
                    // several pencils exist, the last one stays current.
                    Controller.CurrentDrawController = controller;
				}

            	if (model.ToolType == ToolType.PatternPencil)
                {
                    controller.ToolPanel = Controller.View.PatternPencilsList;
                }
                if (model.ToolType == ToolType.Grafity)
                {
                    controller.ToolPanel = Controller.View.GrafytyList;
                }
                if (model.ToolType == ToolType.Brush)
                {
                    controller.ToolPanel = Controller.View.BrushList;
                }
                if (model.ToolType == ToolType.Purpurina)
                {
                    controller.ToolPanel = Controller.View.PurpurinaList;
                }
                if (model.ToolType == ToolType.Ereaser)
                {
                    controller.ToolPanel = Controller.View.EreaserPlace;
                    (controller as EreaserController).SceneController = Controller;
                }

				controller.RenderCam = Controller.View.Canvas.worldCamera;

                controller.Init(model);
            }

            // The panel is set up only after every tool has been created.
            Controller.View.DrawToolPanel.Init();

            ScreenFaderController.Instance.IncreaseLoadBar();

		    // Statistics load and the switch to the ready state wait half a second after the panel
		    // is set up.
		    yield return new WaitForSeconds(0.5f);
            LoadStatistic(command);
		}


      
      

        /// <summary>
        /// размещаем спрайты
        /// </summary>
        private void PlaceSprites()
        {
            // Offset that centers the border-sized picture in the paint area; the rounded int is
            // halved with integer division, so a width gap of 225 gives 112.
            Vector3 moveVector = new Vector3(Mathf.RoundToInt(Controller.View.PaintArea.rect.width - Controller.Model.BorderTexture.width) / 2,
                                                 Mathf.RoundToInt(Controller.View.PaintArea.rect.height - Controller.Model.BorderTexture.height) / 2, 0);

            foreach (var sceneSpriteInfo in Controller.Model.SceneTextures)
            {
                // Sprite covering the full texture, with its pivot at the bottom-left corner.
                Sprite sprite = Sprite.Create(sceneSpriteInfo.SpriteTexture, new Rect(0, 0, sceneSpriteInfo.SpriteTexture.width, sceneSpriteInfo.SpriteTexture.height), Vector2.zero);
                sprite.name = sceneSpriteInfo.SpriteTexture.name;
                Image image = UnityUIUtil.CreateImage(Controller.View.PaintArea,sceneSpriteInfo.SpriteTexture.name);
                image.sprite = sprite;
                image.name = sceneSpriteInfo.SpriteTexture.name;
                image.rectTransform.SetZeroPivot();
                image.rectTransform.SetZeroAnchors();
                image.SetNativeSize();
                // The configured position is set first, then shifted by the same offset for every
                // piece, so all pieces keep their layout around the centered border.
                image.rectTransform.anchoredPosition = sceneSpriteInfo.Position;
                image.rectTransform.localPosition += moveVector;
                
                // The controller gets the piece info and computes its position against the canvas;
                // the list it joins is what the ready state checks and the release state saves.
                GameImageController controller = image.gameObject.AddComponent<GameImageController>();
                controller.Model = sceneSpriteInfo;
                controller.CalculatePosition(Controller.View.Canvas, Controller.View.PaintArea);
                Controller.Model.ImageControllers.Add(controller);
            }
            // In Unity UI the last sibling draws on top, so the border covers all pieces placed
            // above.
            Controller.View.BorderImage.transform.SetAsLastSibling();
        }
        /// <summary>
        /// вытаскиваем прогресс из файла если нужно
        /// </summary>
        /// <param name="command"></param>
        private void LoadStatistic(StateCommand command)
        {
            var sceneInitCommand = (command as LoadSceneResourcesCommand);
            // Without saved progress the statistics are left alone.
            if (sceneInitCommand.IsSaved)
            {
                // Only the first scene entry of the config is read.
                var scene = Controller.Model.SceneConfig.Scenes[0];
                Color[] colors = AppConfig.ColorConfig.ColorIndicators;
                // Each indicator color takes the negative of its saved filled area for its own
                // count and for the total; a saved 50 at index 2 changes both by -50. Colors past
                // the saved array's length only log a message.
                for (int i = 0; i < colors.Length; i++)
                {
                    if (scene.AreaFilledByCollor.Length > i)
                    {
                        var value = scene.AreaFilledByCollor[i];
                        AppModel.Instance.ChangePaintedAreaByColor(colors[i], -value);
                        AppModel.Instance.ChangeTotalPaintedArea(-value);
                    }

                    else
                    {
                        ProfilerUtils.Log("LoadStatistic BUG!!!", 0);
                    }
                }
            }
            // Applied whether or not statistics were loaded.
            Controller.StateMachine.ApplyState<GameReadyState>();
        }
    }
}
