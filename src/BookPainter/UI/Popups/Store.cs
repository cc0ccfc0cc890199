/*
 * Store popup showing prices for three bundles, each price read from PurchaseController by product
 * id. OnStart wires the close button and the three ExpandOnClick Clicked events and fills in the
 * prices, and Unsubscribe removes the same handlers.
 */
using BookPainter.States;
using BookPainter.UI.Components;
using BookPainter.UI.ThemeScene;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.UI;
using SyroLio.UI.Tabs;
using Prime31;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class Store : PopUpWindowController
    {
        [SerializeField] private Button _close;
        [SerializeField] private ExpandOnClick _tools;
        [SerializeField] private ExpandOnClick _drawings;
        [SerializeField] private ExpandOnClick _superPack;

        [SerializeField] [Space(10f)] private Text _toolsPricelabel;
        [SerializeField] private Text _drawingsPricelabel;
        [SerializeField] private Text _superPackPricelabel;

        protected override void OnStart()
        {
            base.OnStart();
            this._close.onClick.AddListener(Close);
            this._tools.Clicked += PurchaseTools;
            this._drawings.Clicked += PurchaseDrawings;
            this._superPack.Clicked += PurchaseSuperPack;

            SetPrices();
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            this._close.onClick.RemoveListener(Close);
            this._tools.Clicked -= PurchaseTools;
            this._drawings.Clicked -= PurchaseDrawings;
            this._superPack.Clicked -= PurchaseSuperPack;
        }

        /// <summary>
        /// Each label shows the price string PurchaseController returns for its product id.
        /// </summary>
        private void SetPrices()
        {
            this._toolsPricelabel.text = PurchaseController.Instance.GetPrice("all_tools");
            this._drawingsPricelabel.text = PurchaseController.Instance.GetPrice("all_themes_and_drawings");
            this._superPackPricelabel.text = PurchaseController.Instance.GetPrice("unlock_all_tools_themes_drawings");
        }

        /// <summary>
        /// Returns early when GoogleIAB reports that subscriptions are not supported.
        /// </summary>
        private void PurchaseSuperPack()
        {
            if (!GoogleIAB.areSubscriptionsSupported())
                return;  
        }

        private void PurchaseDrawings()
        {
            if (!GoogleIAB.areSubscriptionsSupported())
                return;
        }

        private void PurchaseTools()
        {
            if (!GoogleIAB.areSubscriptionsSupported())
                return;
        }
    }
}
