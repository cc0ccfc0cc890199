/*
 * Sends app events to three analytics backends at once: the Google Analytics v3 Unity plugin,
 * AppsFlyer and Flurry. Init fills a lookup table of drawing names, instantiates the GA prefab
 * under this object and keeps its component, then configures AppsFlyer and starts a Flurry
 * session. Every logging method depends on that component, so none may run before Init. Most
 * public methods build one GA event hit whose category is a fixed name and whose action is the
 * value. They send the same pair as a one-entry dictionary to AppsFlyer and Flurry, then call
 * Dispatch so GA sends the hit right away. The timing methods bucket a TimeSpan into a readable
 * label, and the drawing methods first translate an in-game name through the lookup table.
 */
using UnityEngine;
using SyroLio.Core;
using System;
using Analytics;
using System.Collections.Generic;

namespace BookPainter.UI
{	public sealed class AnalyticsConrtoller : MonoSingleton<AnalyticsConrtoller>
    {
        #region Analytics Constants
        /// <summary>
        /// Public event names that callers can pass as eventType to LogEvent. Each one becomes both
        /// the GA event category and the AppsFlyer and Flurry event name, so renaming one splits
        /// its history in the reports.
        /// </summary>
        public const string FarmTheeneOpenedWithUnlockedItems = "FarmTheeneOpenedWithUnlockedItems";
        public const string TutorialScreenOpened = "TutorialScreenOpened";
        public const string NotificationPopupShown = "NotificationPopupShown";
        public const string AppEnteredThroughNotification = "AppEnteredThroughNotification";
        public const string ImagePaintedPercentage = "ImagePaintedPercentage";
        public const string MorePage_RestorePurchases = "MorePage_RestorePurchases";
        public const string MorePage_FollowUs = "MorePage_FollowUs";
        public const string MorePage_AboutUs = "MorePage_AboutUs";
        public const string SelectedPaintingTool = "SelectedPaintingTool";
        public const string SelectedPaintingToolColor = "SelectedPaintingToolColor";


        /// <summary>
        /// Private categories used only by the dedicated methods below. Each serves as the GA
        /// category and the AppsFlyer/Flurry event name. For the one-value events it is also the
        /// single dictionary key.
        /// </summary>
        private const string PaintingTimeEventCategory = "PaintingTime";
        private const string LandscapeTimeCategory = "LandscapeTime";
        private const string EnterDravingCategory = "EnterDrawing";
        private const string ParentalGateResultCategory = "ParentalGate";
        private const string FeaturedAppCategory = "FeaturedApp";
        private const string CrossMarketingCategory = "CrossMarketing";
        private const string UsersToStore = "UsersToStore";
        private const string UserToFunPageCategory = "UserToFunPage";
        private const string FeedbackCategory = "Feedback";
        /// <summary>
        /// LogRateSuccess and LogRateFail both use this category, so only the action value tells
        /// the two apart.
        /// </summary>
        private const string RateCategory = "RateCategory";
        private const string ThemePurchaseCategory = "PurchaseTheme";
        private const string ToolPurchaseCategory = "ToolPurchase";
        private const string PremiumPurchaseCategory = "PremiumPurchase";
        private const string AppExitCategory = "ExitApp";
        /// <summary>
        /// These two are the purchase outcome events and carry the product id. The per-type
        /// purchase categories above carry a bool result instead.
        /// </summary>
        private const string PurchaseSucceedCategory = "PurchaseSucceed";
        private const string PurchaseAbadonedCategory = "PurchaseAbadoned";
        /// <summary>
        /// Bucket labels returned by GetTimeSpanLabel. They are sent as the GA event label and as
        /// the eventLabel entry of the timing events. Reports group on this exact text, so editing
        /// a label starts a new group.
        /// </summary>
        private const string LesThan30Seconds = "Les than 30";
        private const string LesThanMinute = "30 - 60 sec";
        private const string LesThan3Minutes = "1 - 3 minutes";
        private const string LesThan10Minutes = "3 - 10 minutes";
        private const string MoreThan10Minutes = "more than 10 minutes";
        #endregion

        /// <summary>
        /// Name passed to Resources.Load in Init. The asset must sit in a Resources folder and
        /// carry a GoogleAnalyticsV3 component.
        /// </summary>
        private const string prefabName = "GAv3";
        /// <summary>
        /// GA component found on the instantiated prefab. Every logging method and Dispatch
        /// dereference it, so Init must assign it before any of them is called.
        /// </summary>
        private GoogleAnalyticsV3 _analytic;

        /// <summary>
        /// Only chains to the base constructor; all setup happens in Init.
        /// </summary>
        public AnalyticsConrtoller() : base()
        {}

        /// <summary>
        /// Order matters here. The name table is filled first so drawing lookups work. The GA
        /// object is then created and parented under this object. Only after _analytic is assigned
        /// are the other two SDKs configured.
        /// </summary>
        protected override void Init()
        {
            // The base class's own setup runs before anything in this override.
            base.Init();
            InitAnalyticsData();
            // Resources.Load returns null when no asset of that name is found, and then this line
            // cannot produce the GA object, so the rest of Init does not run.
            GameObject analyticObject = Instantiate(Resources.Load<GameObject>(prefabName));
            // Parenting puts the GA object in this controller's hierarchy, so it is destroyed
            // together with the controller.
            analyticObject.transform.SetParent(transform);
            // If the prefab lacks a GoogleAnalyticsV3 component, this is null and every later
            // logging call fails at its first use of _analytic.
            _analytic = analyticObject.GetComponent<GoogleAnalyticsV3>();

            // AppsFlyer and Flurry are set up after GA, so an exception in the lines above leaves
            // both unconfigured.
            InitAppsFlyer();
            InitFlurry();

        }

        /// <summary>
        /// Starts only the GA session. Flurry's session is started in InitFlurry, and AppsFlyer
        /// gets no session call in this class.
        /// </summary>
        public void StartSession()
        {
            _analytic.StartSession();
        }

        /// <summary>
        /// Generic entry point for the public constants. eventType is the GA category and the
        /// AppsFlyer/Flurry event name. When optionalParam is given, it becomes the GA action and
        /// the dictionary value under the key eventType. With the default empty string the hit has
        /// no action and both SDKs receive an empty dictionary, so LogEvent(TutorialScreenOpened)
        /// sends only the category.
        /// </summary>
        public void LogEvent(string eventType, string optionalParam = "")
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(eventType);
            Dictionary<string, string>  paramDictionary = new Dictionary<string, string>();

            // Only the empty string skips this block. A null optionalParam passes the comparison,
            // is stored as the dictionary value and is set as the action.
            if (optionalParam != String.Empty)
            {
                // Keying the parameter by the event name itself gives the same one-pair shape that
                // the dedicated methods below send.
                paramDictionary[eventType] = optionalParam;
                eventHit.SetEventAction(optionalParam);
            }

            _analytic.LogEvent(eventHit);
            // The same dictionary instance goes to both AppsFlyer and Flurry.
            AppsFlyer.trackRichEvent(eventType, paramDictionary);
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(eventType, paramDictionary);
            // Pushes the queued GA hit out now, instead of leaving it for the plugin's own
            // dispatch timing.
            Dispatch();
        }

        /// <summary>
        /// Records a failed or abandoned purchase under PurchaseAbadonedCategory. The product id is
        /// the GA action and the value of the single dictionary pair.
        /// </summary>
        public void PurchaseFailed(string productId)
        {
            MonoLog.LogWarning(MonoLogChannel.Paint, String.Format("{0}", "Implement this"));

            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(PurchaseAbadonedCategory);
            eventHit.SetEventAction(productId);
            _analytic.LogEvent(eventHit);
            // Unlike LogEvent, each SDK gets its own freshly built dictionary here, though both
            // hold the same single pair.
            AppsFlyer.trackRichEvent(PurchaseAbadonedCategory, new Dictionary<string, string>() { {PurchaseAbadonedCategory, productId } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(PurchaseAbadonedCategory, new Dictionary<string, string>() { { PurchaseAbadonedCategory, productId } });
            Dispatch();
        }

        /// <summary>
        /// Records a completed purchase and tags the product id with the entry count from AppModel,
        /// so reports show in which session the purchase happened.
        /// </summary>
        public void PurchaseSucceed(string productId)
        {
            // Reassigning the parameter means all three backends receive the combined text. For
            // example, productId "premium" with EnterCount 4 becomes "premium Session number: 4",
            // so each distinct count yields a distinct action value.
            productId = productId + " Session number: " + AppModel.Instance.EnterCount;
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(PurchaseSucceedCategory);
            eventHit.SetEventAction(productId);
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(PurchaseSucceedCategory, new Dictionary<string, string>() { { PurchaseSucceedCategory, productId } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(PurchaseSucceedCategory, new Dictionary<string, string>() { { PurchaseSucceedCategory, productId } });
            Dispatch();
        }

        /// <summary>
        /// Records which screen the app was exited from. The screen name goes unchanged into the
        /// action and the dictionary value.
        /// </summary>
        public void LogAppExit(string screen)
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(AppExitCategory);
            eventHit.SetEventAction(screen);
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(AppExitCategory, new Dictionary<string, string>() { { AppExitCategory, screen } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(AppExitCategory, new Dictionary<string, string>() { { AppExitCategory, screen } });
            Dispatch();
        }

        /// <summary>
        /// The three purchase-type methods log a bool outcome. bool.ToString yields "True" or
        /// "False", and that text is what the reports show as the action.
        /// </summary>
        public void LogThemePurchase(bool res)
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(ThemePurchaseCategory);
            eventHit.SetEventAction(res.ToString());
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(ThemePurchaseCategory, new Dictionary<string, string>() { { ThemePurchaseCategory, res.ToString() } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(ThemePurchaseCategory, new Dictionary<string, string>() { { ThemePurchaseCategory, res.ToString() } });
            Dispatch();
        }

        /// <summary>
        /// Same shape as LogThemePurchase, under ToolPurchaseCategory.
        /// </summary>
        public void LogToolsPurchase(bool res)
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(ToolPurchaseCategory);
            eventHit.SetEventAction(res.ToString());
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(ToolPurchaseCategory, new Dictionary<string, string>() { { ToolPurchaseCategory, res.ToString() } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(ToolPurchaseCategory, new Dictionary<string, string>() { { ToolPurchaseCategory, res.ToString() } });
            Dispatch();
        }

        /// <summary>
        /// Same shape again, under PremiumPurchaseCategory.
        /// </summary>
        public void LogPremiumPurchase(bool res)
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(PremiumPurchaseCategory);
            eventHit.SetEventAction(res.ToString());
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(PremiumPurchaseCategory, new Dictionary<string, string>() { { PremiumPurchaseCategory, res.ToString() } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(PremiumPurchaseCategory, new Dictionary<string, string>() { { PremiumPurchaseCategory, res.ToString() } });
            Dispatch();
        }

        /// <summary>
        /// Logs the fixed action "Success" under RateCategory. LogRateFail shares the category, so
        /// a res of "Success" passed there would look identical to this event.
        /// </summary>
        public void LogRateSuccess()
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(RateCategory);
            eventHit.SetEventAction("Success");
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(RateCategory, new Dictionary<string, string>() { { RateCategory, "Success" } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(RateCategory, new Dictionary<string, string>() { { RateCategory, "Success" } });
            Dispatch();
        }

        /// <summary>
        /// res is free text describing the rating outcome and is sent as the action under
        /// RateCategory.
        /// </summary>
        public void LogRateFail(string res)
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(RateCategory);
            eventHit.SetEventAction(res);
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(RateCategory, new Dictionary<string, string>() { { RateCategory, res} });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(RateCategory, new Dictionary<string, string>() { { RateCategory, res } });
            Dispatch();
        }

        /// <summary>
        /// Feedback form outcome, sent as "True" or "False" through bool.ToString.
        /// </summary>
        public void LogFeedbackFormResult(bool res)
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(FeedbackCategory);
            eventHit.SetEventAction(res.ToString());
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(FeedbackCategory, new Dictionary<string, string>() { { FeedbackCategory, res.ToString() } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(FeedbackCategory, new Dictionary<string, string>() { { FeedbackCategory, res.ToString() } });
            Dispatch();
        }

        /// <summary>
        /// Takes no argument, so the category constant also serves as the action and the dictionary
        /// value. The event carries no detail beyond the fact that it happened.
        /// </summary>
        public void LogToFunPage()
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(UserToFunPageCategory);
            eventHit.SetEventAction(UserToFunPageCategory);
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(UserToFunPageCategory, new Dictionary<string, string>() { { UserToFunPageCategory, UserToFunPageCategory } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(UserToFunPageCategory, new Dictionary<string, string>() { { UserToFunPageCategory, UserToFunPageCategory } });
            Dispatch();
        }

        /// <summary>
        /// location names the place the store was opened from. Null or empty is reported as
        /// "MainMenu", so a caller on the main menu may leave it out.
        /// </summary>
        public void LogUserToStore(string location = "")
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(UsersToStore);
            // The null-or-empty test is repeated separately for GA, AppsFlyer and Flurry. All
            // three must keep the same fallback for the backends to agree.
            eventHit.SetEventAction(String.IsNullOrEmpty(location) ? "MainMenu" : location);
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(UsersToStore, new Dictionary<string, string>() { { UsersToStore, String.IsNullOrEmpty(location) ? "MainMenu" : location} });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(UsersToStore, new Dictionary<string, string>() { { UsersToStore, String.IsNullOrEmpty(location) ? "MainMenu" : location } });
            Dispatch();
        }

        /// <summary>
        /// appUrl is logged verbatim as the action, so every distinct URL becomes a separate value
        /// in the reports.
        /// </summary>
        public void LogCrossMarketingOffer(string appUrl)
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(CrossMarketingCategory);
            eventHit.SetEventAction(appUrl);
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(CrossMarketingCategory, new Dictionary<string, string>() { { CrossMarketingCategory, appUrl } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(CrossMarketingCategory, new Dictionary<string, string>() { { CrossMarketingCategory, appUrl } });
            Dispatch();
        }

        /// <summary>
        /// Same as LogCrossMarketingOffer but under FeaturedAppCategory, which keeps the two
        /// placements in separate reports.
        /// </summary>
        public void LogFeaturedApp(string appUrl)
        {
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(FeaturedAppCategory);
            eventHit.SetEventAction(appUrl);
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(FeaturedAppCategory, new Dictionary<string, string>() { { FeaturedAppCategory, appUrl } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(FeaturedAppCategory, new Dictionary<string, string>() { { FeaturedAppCategory, appUrl } });
            Dispatch();
        }

        /// <summary>
        /// Maps the bool to "passed" or "failed", not to the "True"/"False" text that the purchase
        /// methods send.
        /// </summary>
        public void LogParentalGatePassResult(bool result)
        {
            string resultString = result ? "passed" : "failed";
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(ParentalGateResultCategory);
            eventHit.SetEventAction(resultString);
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(ParentalGateResultCategory, new Dictionary<string, string>() { { ParentalGateResultCategory, resultString } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(ParentalGateResultCategory, new Dictionary<string, string>() { { ParentalGateResultCategory, resultString } });
            Dispatch();
        }

        /// <summary>
        /// Logs time spent in one drawing. The in-game name is translated through the table and the
        /// duration is bucketed. GA gets a full category/action/label/value event rather than a
        /// builder hit. For example, 95.8 seconds in "LocationFarm_2" sends action
        /// "Farm_Mill_birds", label "1 - 3 minutes" and value 95.
        /// </summary>
        public void LogDrawingTime(string drawingName, TimeSpan time)
        {
            // Unknown names are not rejected: the raw name is logged as is, and the Debug.Log
            // message only appears in the console. The lookup is an exact, case-sensitive string
            // match.
            if (analyticsObjectNamesData.ContainsKey(drawingName))
            {
                drawingName = analyticsObjectNamesData[drawingName];
            }
            else
            {
                Debug.Log("NO ANALYTICS KEY - " + drawingName);
            }
            
            string eventLabel = GetTimeSpanLabel(time);

            // The cast to long truncates, so the GA value drops fractional seconds.
            _analytic.LogEvent(PaintingTimeEventCategory, drawingName, eventLabel, (long)time.TotalSeconds);

            // AppsFlyer and Flurry get one multi-key event here rather than the single pair used
            // elsewhere. The keys drawingName, eventLabel and time are what their reports show,
            // and both SDKs receive the same dictionary instance.
            Dictionary<string, string> appsFlyerEvent = new Dictionary<string, string>();
            appsFlyerEvent.Add("drawingName", drawingName);
            appsFlyerEvent.Add("eventLabel", eventLabel);
            // Unlike the GA value, this keeps the fraction. double.ToString uses the current
            // culture, so the decimal separator can differ between devices.
            appsFlyerEvent.Add("time", time.TotalSeconds.ToString());
            AppsFlyer.trackRichEvent(PaintingTimeEventCategory, appsFlyerEvent);
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(PaintingTimeEventCategory, appsFlyerEvent);

            Dispatch();
        }

        /// <summary>
        /// Logs the opening of a drawing. The name is translated through the table in the same way
        /// as in LogDrawingTime, then sent as a one-value event under EnterDravingCategory.
        /// </summary>
        public void LogDravingEnter(string drawingName)
        {
            if (analyticsObjectNamesData.ContainsKey(drawingName))
            {
                drawingName = analyticsObjectNamesData[drawingName];
            }
            else
            {
                Debug.Log("NO ANALYTICS KEY - " + drawingName);
            }
            EventHitBuilder eventHit = new EventHitBuilder();
            eventHit.SetEventCategory(EnterDravingCategory);
            eventHit.SetEventAction(drawingName);
            _analytic.LogEvent(eventHit);
            AppsFlyer.trackRichEvent(EnterDravingCategory, new Dictionary<string, string>() { { EnterDravingCategory, drawingName } });
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(EnterDravingCategory, new Dictionary<string, string>() { { EnterDravingCategory, drawingName } });
            Dispatch();
        }

        /// <summary>
        /// Same as LogDrawingTime except that landscapeName is sent as given, with no table lookup,
        /// and the dictionary key is landscapeName.
        /// </summary>
        public void LogLandscapeTime(string landscapeName, TimeSpan time)
        {
            string eventLabel = GetTimeSpanLabel(time);
            _analytic.LogEvent(LandscapeTimeCategory, landscapeName, eventLabel, (long)time.TotalSeconds);

            Dictionary<string, string> appsFlyerEvent = new Dictionary<string, string>();
            appsFlyerEvent.Add("landscapeName", landscapeName);
            appsFlyerEvent.Add("eventLabel", eventLabel);
            appsFlyerEvent.Add("time", time.TotalSeconds.ToString());
            AppsFlyer.trackRichEvent(LandscapeTimeCategory, appsFlyerEvent);
            FlurryMonoSingleton<Flurry>.Instance.LogEvent(LandscapeTimeCategory, appsFlyerEvent);

            Dispatch();
        }

        /// <summary>
        /// Records a screen view. GA gets a native screen hit. AppsFlyer and Flurry get an event
        /// named "Screen opened" with the screen name under the screenName key.
        /// </summary>
        public void LogScreen(string screenName)
        {
            _analytic.LogScreen(screenName);

        
            {
                // The surrounding block only scopes this dictionary. A fresh one is built on each
                // call and shared by both SDKs.
                Dictionary<string, string> appsFlyerEvent = new Dictionary<string, string>();
                appsFlyerEvent.Add("screenName", screenName);
                AppsFlyer.trackRichEvent("Screen opened", appsFlyerEvent);
                FlurryMonoSingleton<Flurry>.Instance.LogEvent("Screen opened", appsFlyerEvent);
            }


            Dispatch();
        }

        /// <summary>
        /// Buckets a duration by testing from the largest threshold down. Each test is a strict
        /// greater-than, so a boundary value falls into the lower bucket. Exactly 10 minutes gives
        /// "3 - 10 minutes", exactly 3 minutes gives "1 - 3 minutes", and exactly 60 seconds gives
        /// "30 - 60 sec". Zero or negative spans fall through to "Les than 30".
        /// </summary>
        private static string GetTimeSpanLabel(TimeSpan time)
        {
            if (time.TotalMinutes > 10)
            {
                return MoreThan10Minutes;
            }

            if (time.TotalMinutes > 3)
            {
                return LesThan10Minutes;
            }

            if (time.TotalMinutes > 1)
            {
                return LesThan3Minutes;
            }

            // Only this last test uses TotalSeconds. For 45 seconds, 0.75 minutes fails all three
            // minute checks, and 45 > 30 returns "30 - 60 sec".
            if (time.TotalSeconds > 30)
            {
                return LesThanMinute;
            }

            return LesThan30Seconds;
        }

        /// <summary>
        /// Called at the end of every logging method so each GA hit is pushed out at once.
        /// AppsFlyer and Flurry have no matching step in this class.
        /// </summary>
        private void Dispatch()
        {
            _analytic.DispatchHits();
        }

        /// <summary>
        /// Sets the AppsFlyer developer key and app ID and turns on the SDK's debug mode. Init runs
        /// this before any trackRichEvent call can happen.
        /// </summary>
        private void InitAppsFlyer()
        {
            AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.setIsDebug(true);
        }

        private void InitFlurry()
        {
            // Turns on logging in the Flurry Android plugin, then starts the Flurry session with
            // two API keys. Every logging method afterwards calls LogEvent on this same Flurry
            // instance.
            FlurryAndroid.SetLogEnabled(true);

            FlurryMonoSingleton<Flurry>.Instance.StartSession("YOUR_FLURRY_API_KEY_1", "YOUR_FLURRY_API_KEY_2");
        }

        /// <summary>
        /// Maps in-game drawing identifiers to the names reported by LogDrawingTime and
        /// LogDravingEnter. The field initializer ensures the dictionary exists, but it stays empty
        /// until Init runs InitAnalyticsData.
        /// </summary>
        private Dictionary<string, string> analyticsObjectNamesData = new Dictionary<string, string>();

        #region Work with GA
        /// <summary>
        /// Fills the table with one entry per drawing, grouped by location. Assigning through the
        /// indexer overwrites rather than throws, so a repeated key keeps the last value. The
        /// separator before the number differs by location: Farm, Museum and Beach keys use an
        /// underscore, while AmusementPark, City, MagicKingdom and House keys use a hyphen. Callers
        /// must match that form exactly.
        /// </summary>
        private void InitAnalyticsData()
        {
            // Farm
            analyticsObjectNamesData["LocationFarm_1"] = "Farm_House_fruitsplate";
            // Farm keys run from LocationFarm_1 to LocationFarm_38, each mapped to a distinct
            // Farm_ name.
            analyticsObjectNamesData["LocationFarm_2"] = "Farm_Mill_birds";
            analyticsObjectNamesData["LocationFarm_3"] = "Farm_House_fruits";
            analyticsObjectNamesData["LocationFarm_4"] = "Farm_Barn_shield";
            analyticsObjectNamesData["LocationFarm_5"] = "Farm_Barn_cube";
            analyticsObjectNamesData["LocationFarm_6"] = "Farm_Barn_hat";
            analyticsObjectNamesData["LocationFarm_7"] = "Farm_Barn_garden";
            analyticsObjectNamesData["LocationFarm_8"] = "Farm_House";
            analyticsObjectNamesData["LocationFarm_9"] = "Farm_House_flowers";
            analyticsObjectNamesData["LocationFarm_10"] = "Farm_House_fruitstable";
            analyticsObjectNamesData["LocationFarm_11"] = "Farm_House_fridge";
            analyticsObjectNamesData["LocationFarm_12"] = "Farm_House_mices";
            analyticsObjectNamesData["LocationFarm_13"] = "Farm_House_cup";
            analyticsObjectNamesData["LocationFarm_14"] = "Farm_House_spoon";
            analyticsObjectNamesData["LocationFarm_15"] = "Farm_tree";
            analyticsObjectNamesData["LocationFarm_16"] = "Farm_House_cat";
            analyticsObjectNamesData["LocationFarm_17"] = "Farm_House_forks";
            analyticsObjectNamesData["LocationFarm_18"] = "Farm_House_rabbit";
            analyticsObjectNamesData["LocationFarm_19"] = "Farm_Mill_corn";
            analyticsObjectNamesData["LocationFarm_20"] = "Farm_Mill_big_bugs";
            analyticsObjectNamesData["LocationFarm_21"] = "Farm_Flowers";
            analyticsObjectNamesData["LocationFarm_22"] = "Farm_Mill_gate";
            analyticsObjectNamesData["LocationFarm_23"] = "Farm_lamp";
            analyticsObjectNamesData["LocationFarm_24"] = "Farm_Mill";
            analyticsObjectNamesData["LocationFarm_25"] = "Farm_tracktor";
            analyticsObjectNamesData["LocationFarm_26"] = "Farm_truck";
            analyticsObjectNamesData["LocationFarm_27"] = "Farm_sheep";
            analyticsObjectNamesData["LocationFarm_28"] = "Farm_cow";
            analyticsObjectNamesData["LocationFarm_29"] = "Farm_chickens";
            analyticsObjectNamesData["LocationFarm_30"] = "Farm_Farmer";
            analyticsObjectNamesData["LocationFarm_31"] = "Farm_Rice";
            analyticsObjectNamesData["LocationFarm_32"] = "Farm_Barn";
            analyticsObjectNamesData["LocationFarm_33"] = "Farm_Barn_kid";
            analyticsObjectNamesData["LocationFarm_34"] = "Farm_Barn_girl";
            analyticsObjectNamesData["LocationFarm_35"] = "Farm_Mill_cricket";
            analyticsObjectNamesData["LocationFarm_36"] = "Farm_Mill_water";
            analyticsObjectNamesData["LocationFarm_37"] = "Farm_Airplane";
            analyticsObjectNamesData["LocationFarm_38"] = "Farm_Mill_dummy";

            // Museum
            analyticsObjectNamesData["LocationMuseum_1"] = "Museum_Ticket";
            // Museum keys run from 1 to 33, with underscores like the Farm keys.
            analyticsObjectNamesData["LocationMuseum_2"] = "Museum_Ticket_sign";
            analyticsObjectNamesData["LocationMuseum_3"] = "Museum_Ticket_operator";
            analyticsObjectNamesData["LocationMuseum_4"] = "Museum_Ticket_stairs";
            analyticsObjectNamesData["LocationMuseum_5"] = "Museum_Ticket_lab";
            analyticsObjectNamesData["LocationMuseum_6"] = "Museum_Ticket_item";
            analyticsObjectNamesData["LocationMuseum_7"] = "Museum_Ticket_telescope";
            analyticsObjectNamesData["LocationMuseum_8"] = "Museum_Ticket_TV";
            analyticsObjectNamesData["LocationMuseum_9"] = "Museum_Ticket_watch";
            analyticsObjectNamesData["LocationMuseum_10"] = "Museum_Ticket_extinguer";
            analyticsObjectNamesData["LocationMuseum_11"] = "Museum_Ticket_candy";
            analyticsObjectNamesData["LocationMuseum_12"] = "Museum_Ticket_caveman";
            analyticsObjectNamesData["LocationMuseum_13"] = "Museum_Ticket_head";
            analyticsObjectNamesData["LocationMuseum_14"] = "Museum_Ticket_car";
            analyticsObjectNamesData["LocationMuseum_15"] = "Museum_Ticket_bike";
            analyticsObjectNamesData["LocationMuseum_16"] = "Museum_Ticket_cammera";
            analyticsObjectNamesData["LocationMuseum_17"] = "Museum_Ticket_spartan";
            analyticsObjectNamesData["LocationMuseum_18"] = "Museum_Ticket_emperor";
            analyticsObjectNamesData["LocationMuseum_19"] = "Museum_Ticket_pyramid";
            analyticsObjectNamesData["LocationMuseum_20"] = "Museum_Mailbox";
            analyticsObjectNamesData["LocationMuseum_21"] = "Museum_Mailbox_mobile";
            analyticsObjectNamesData["LocationMuseum_22"] = "Museum_Mailbox_calc";
            analyticsObjectNamesData["LocationMuseum_23"] = "Museum_Mailbox_rocket";
            analyticsObjectNamesData["LocationMuseum_24"] = "Museum_Robot";
            analyticsObjectNamesData["LocationMuseum_25"] = "Museum_Mailbox_TVset";
            analyticsObjectNamesData["LocationMuseum_26"] = "Museum_PC";
            analyticsObjectNamesData["LocationMuseum_27"] = "Museum_item";
            analyticsObjectNamesData["LocationMuseum_28"] = "Museum_dino";
            analyticsObjectNamesData["LocationMuseum_29"] = "Museum_Mailbox_dinoegg";
            analyticsObjectNamesData["LocationMuseum_30"] = "Museum_palms";
            analyticsObjectNamesData["LocationMuseum_31"] = "Museum_flyingdino";
            analyticsObjectNamesData["LocationMuseum_32"] = "Museum_Volcano";
            analyticsObjectNamesData["LocationMuseum_33"] = "Museum_Ticket_exit";

            //Park
            analyticsObjectNamesData["LocationAmusementPark-1"] = "ThePark_Castle_cheff";
            // Amusement park keys switch to a hyphen, and their values use the ThePark_ prefix
            // rather than the word used in the key.
            analyticsObjectNamesData["LocationAmusementPark-2"] = "ThePark_Castle_Teacup";
            analyticsObjectNamesData["LocationAmusementPark-3"] = "ThePark_Circus_magician";
            analyticsObjectNamesData["LocationAmusementPark-4"] = "ThePark_Clown";
            analyticsObjectNamesData["LocationAmusementPark-5"] = "ThePark_Bear";
            analyticsObjectNamesData["LocationAmusementPark-6"] = "ThePark_carrousel_Balloons";
            analyticsObjectNamesData["LocationAmusementPark-7"] = "ThePark_Circus";
            analyticsObjectNamesData["LocationAmusementPark-8"] = "ThePark_Circus_ball";
            analyticsObjectNamesData["LocationAmusementPark-9"] = "ThePark_Circus_Clown";
            analyticsObjectNamesData["LocationAmusementPark-10"] = "ThePark_Circus_Elephant";
            analyticsObjectNamesData["LocationAmusementPark-11"] = "ThePark_candyshop_icecream";
            analyticsObjectNamesData["LocationAmusementPark-12"] = "ThePark_candyshop_candy";
            analyticsObjectNamesData["LocationAmusementPark-13"] = "ThePark_carrousel";
            analyticsObjectNamesData["LocationAmusementPark-14"] = "ThePark_carrousel_Horse";
            analyticsObjectNamesData["LocationAmusementPark-15"] = "ThePark_Castle_carrousel";
            analyticsObjectNamesData["LocationAmusementPark-16"] = "ThePark_carrousel_ticket";
            analyticsObjectNamesData["LocationAmusementPark-17"] = "ThePark_item";
            analyticsObjectNamesData["LocationAmusementPark-18"] = "ThePark_Candyshop";
            analyticsObjectNamesData["LocationAmusementPark-19"] = "ThePark_Castle_Rollercoaster";
            analyticsObjectNamesData["LocationAmusementPark-20"] = "ThePark_rollercoaster";
            analyticsObjectNamesData["LocationAmusementPark-21"] = "ThePark_Castle";
            analyticsObjectNamesData["LocationAmusementPark-22"] = "ThePark_balloons";
            analyticsObjectNamesData["LocationAmusementPark-23"] = "ThePark_carrousel_Console";
            analyticsObjectNamesData["LocationAmusementPark-24"] = "ThePark_candyshop_soda";
            analyticsObjectNamesData["LocationAmusementPark-25"] = "ThePark_hammock";
            analyticsObjectNamesData["LocationAmusementPark-26"] = "ThePark_slide";
            analyticsObjectNamesData["LocationAmusementPark-27"] = "ThePark_item2";
            analyticsObjectNamesData["LocationAmusementPark-28"] = "ThePark_Castle_girl";
            analyticsObjectNamesData["LocationAmusementPark-29"] = "ThePark_candyshop_popcorn";

            //City
            analyticsObjectNamesData["LocationCity-1"] = "City_item";
            // City keys run from LocationCity-1 to LocationCity-46.
            analyticsObjectNamesData["LocationCity-2"] = "City_bus";
            analyticsObjectNamesData["LocationCity-3"] = "City_item2";
            analyticsObjectNamesData["LocationCity-4"] = "City_fireman_semaphore";
            analyticsObjectNamesData["LocationCity-5"] = "City_mailpost";
            analyticsObjectNamesData["LocationCity-6"] = "City_car";
            analyticsObjectNamesData["LocationCity-7"] = "City_schoolbus";
            analyticsObjectNamesData["LocationCity-8"] = "City_School_candytrees";
            analyticsObjectNamesData["LocationCity-9"] = "City_student";
            analyticsObjectNamesData["LocationCity-10"] = "City_trees";
            analyticsObjectNamesData["LocationCity-11"] = "City_fireman_helmet";
            analyticsObjectNamesData["LocationCity-12"] = "City_fireman_telephone";
            analyticsObjectNamesData["LocationCity-13"] = "City_fireman_mice";
            analyticsObjectNamesData["LocationCity-14"] = "City_fireman_hoose";
            analyticsObjectNamesData["LocationCity-15"] = "City_fireman_truck";
            analyticsObjectNamesData["LocationCity-16"] = "City_fireman";
            analyticsObjectNamesData["LocationCity-17"] = "City_plane";
            analyticsObjectNamesData["LocationCity-18"] = "City_School_sun";
            analyticsObjectNamesData["LocationCity-19"] = "City_Bakery_candy";
            analyticsObjectNamesData["LocationCity-20"] = "City_School_soccerball";
            analyticsObjectNamesData["LocationCity-21"] = "City_School_bug";
            analyticsObjectNamesData["LocationCity-22"] = "City_item3";
            analyticsObjectNamesData["LocationCity-23"] = "City_grocerystore_icecreamrabbit";
            analyticsObjectNamesData["LocationCity-24"] = "City_updown";
            analyticsObjectNamesData["LocationCity-25"] = "City_grocerystore_rabbit";
            analyticsObjectNamesData["LocationCity-26"] = "City_grocerystore_glass";
            analyticsObjectNamesData["LocationCity-27"] = "City_grocerystore_libra";
            analyticsObjectNamesData["LocationCity-28"] = "City_grocerystore_fruits";
            analyticsObjectNamesData["LocationCity-29"] = "City_grocerystore";
            analyticsObjectNamesData["LocationCity-30"] = "City_School";
            analyticsObjectNamesData["LocationCity-31"] = "City_grocerystore_table";
            analyticsObjectNamesData["LocationCity-32"] = "City_School_chair";
            analyticsObjectNamesData["LocationCity-33"] = "City_grocerystore_juice";
            analyticsObjectNamesData["LocationCity-34"] = "City_School_blackboard";
            analyticsObjectNamesData["LocationCity-35"] = "City_bunny";
            analyticsObjectNamesData["LocationCity-36"] = "City_School_cat";
            analyticsObjectNamesData["LocationCity-37"] = "City_School_notepad";
            analyticsObjectNamesData["LocationCity-38"] = "City_Bakery_cake";
            analyticsObjectNamesData["LocationCity-39"] = "City_Bakery_microwave";
            analyticsObjectNamesData["LocationCity-40"] = "City_Bakery_elephant";
            analyticsObjectNamesData["LocationCity-41"] = "City_Bakery_crossaint";
            analyticsObjectNamesData["LocationCity-42"] = "City_Bakery_icemachine";
            analyticsObjectNamesData["LocationCity-43"] = "City_Bakery_bread";
            // Keys 43 and 44 both map to City_Bakery_bread, so the reports cannot tell those two
            // drawings apart.
            analyticsObjectNamesData["LocationCity-44"] = "City_Bakery_bread";
            analyticsObjectNamesData["LocationCity-45"] = "City_Bakery";
            analyticsObjectNamesData["LocationCity-46"] = "City_lights";

            //Magic
            analyticsObjectNamesData["LocationMagicKingdom-1"] = "MagicKingdom_castle";
            // Magic kingdom keys run from 1 to 47.
            analyticsObjectNamesData["LocationMagicKingdom-2"] = "MagicKingdom_castle_carpet";
            analyticsObjectNamesData["LocationMagicKingdom-3"] = "MagicKingdom_castle_mice";
            analyticsObjectNamesData["LocationMagicKingdom-4"] = "MagicKingdom_castle_fruits";
            analyticsObjectNamesData["LocationMagicKingdom-5"] = "MagicKingdom_castle_cup";
            analyticsObjectNamesData["LocationMagicKingdom-6"] = "MagicKingdom_castle_pig";
            analyticsObjectNamesData["LocationMagicKingdom-7"] = "MagicKingdom_castle_globe";
            analyticsObjectNamesData["LocationMagicKingdom-8"] = "MagicKingdom_tower";
            analyticsObjectNamesData["LocationMagicKingdom-9"] = "MagicKingdom_tower_cannon";
            analyticsObjectNamesData["LocationMagicKingdom-10"] = "MagicKingdom_bridge_seat";
            analyticsObjectNamesData["LocationMagicKingdom-11"] = "MagicKingdom_tower_dragonbig";
            analyticsObjectNamesData["LocationMagicKingdom-12"] = "MagicKingdom_tower_dragon_small";
            analyticsObjectNamesData["LocationMagicKingdom-13"] = "MagicKingdom_tower_eggs";
            analyticsObjectNamesData["LocationMagicKingdom-14"] = "MagicKingdom_tower_spare";
            analyticsObjectNamesData["LocationMagicKingdom-15"] = "MagicKingdom_crocodile";
            analyticsObjectNamesData["LocationMagicKingdom-16"] = "MagicKingdom_bridge_frog";
            analyticsObjectNamesData["LocationMagicKingdom-17"] = "MagicKingdom_bridge_fish";
            analyticsObjectNamesData["LocationMagicKingdom-18"] = "MagicKingdom_castle_shoes";
            analyticsObjectNamesData["LocationMagicKingdom-19"] = "MagicKingdom_tower_horn";
            analyticsObjectNamesData["LocationMagicKingdom-20"] = "MagicKingdom_soldier";
            analyticsObjectNamesData["LocationMagicKingdom-21"] = "MagicKingdom_tower_swords";
            analyticsObjectNamesData["LocationMagicKingdom-22"] = "MagicKingdom_bridge_barrel";
            analyticsObjectNamesData["LocationMagicKingdom-23"] = "MagicKingdom_tower_helmet";
            analyticsObjectNamesData["LocationMagicKingdom-24"] = "MagicKingdom_tower_shield";
            analyticsObjectNamesData["LocationMagicKingdom-25"] = "MagicKingdom_tower_bow";
            analyticsObjectNamesData["LocationMagicKingdom-26"] = "MagicKingdom_bridge_log";
            analyticsObjectNamesData["LocationMagicKingdom-27"] = "MagicKingdom_bridge_horse";
            analyticsObjectNamesData["LocationMagicKingdom-28"] = "MagicKingdom_princess";
            analyticsObjectNamesData["LocationMagicKingdom-29"] = "MagicKingdom_castle_crown";
            analyticsObjectNamesData["LocationMagicKingdom-30"] = "MagicKingdom_castle_book";
            analyticsObjectNamesData["LocationMagicKingdom-31"] = "MagicKingdom_tower_trumpet";
            analyticsObjectNamesData["LocationMagicKingdom-32"] = "MagicKingdom_castle_lock";
            analyticsObjectNamesData["LocationMagicKingdom-33"] = "MagicKingdom_castle_wand";
            analyticsObjectNamesData["LocationMagicKingdom-34"] = "MagicKingdom_bridge_butterfly";
            // Keys 34, 35, 36 and 39 all map to MagicKingdom_bridge_butterfly and are reported as
            // a single drawing.
            analyticsObjectNamesData["LocationMagicKingdom-35"] = "MagicKingdom_bridge_butterfly";
            analyticsObjectNamesData["LocationMagicKingdom-36"] = "MagicKingdom_bridge_butterfly";
            analyticsObjectNamesData["LocationMagicKingdom-37"] = "MagicKingdom_unicorn";
            analyticsObjectNamesData["LocationMagicKingdom-38"] = "MagicKingdom_sheep";
            analyticsObjectNamesData["LocationMagicKingdom-39"] = "MagicKingdom_bridge_butterfly";
            analyticsObjectNamesData["LocationMagicKingdom-40"] = "MagicKingdom_guitarr";
            analyticsObjectNamesData["LocationMagicKingdom-41"] = "MagicKingdom_shield";
            analyticsObjectNamesData["LocationMagicKingdom-42"] = "MagicKingdom_trailer";
            analyticsObjectNamesData["LocationMagicKingdom-43"] = "MagicKingdom_trees";
            analyticsObjectNamesData["LocationMagicKingdom-44"] = "MagicKingdom_mountains";
            analyticsObjectNamesData["LocationMagicKingdom-45"] = "MagicKingdom_rainbow";
            analyticsObjectNamesData["LocationMagicKingdom-46"] = "MagicKingdom_rocks";
            analyticsObjectNamesData["LocationMagicKingdom-47"] = "MagicKingdom_bridge";

            //House
            analyticsObjectNamesData["LocationHouse-1"] = "House_bbq";
            // House keys run from 1 to 57.
            analyticsObjectNamesData["LocationHouse-2"] = "House_Fence";
            analyticsObjectNamesData["LocationHouse-3"] = "House_Tree";
            analyticsObjectNamesData["LocationHouse-4"] = "House_oven_dogfood";
            analyticsObjectNamesData["LocationHouse-5"] = "House_dog";
            analyticsObjectNamesData["LocationHouse-6"] = "House_table_watch";
            analyticsObjectNamesData["LocationHouse-7"] = "House_Bed_sleepingdog";
            analyticsObjectNamesData["LocationHouse-8"] = "House_lamps";
            analyticsObjectNamesData["LocationHouse-9"] = "House_table_keys";
            analyticsObjectNamesData["LocationHouse-10"] = "House_table_cellphone";
            analyticsObjectNamesData["LocationHouse-11"] = "House_table_wallet";
            analyticsObjectNamesData["LocationHouse-12"] = "House_Table";
            analyticsObjectNamesData["LocationHouse-13"] = "House_closet_shoes";
            analyticsObjectNamesData["LocationHouse-14"] = "House_closet_pijama";
            analyticsObjectNamesData["LocationHouse-15"] = "House_closet_jeans";
            analyticsObjectNamesData["LocationHouse-16"] = "House_closet_sweater";
            analyticsObjectNamesData["LocationHouse-17"] = "House_closet_tshirt";
            analyticsObjectNamesData["LocationHouse-18"] = "House_closet";
            analyticsObjectNamesData["LocationHouse-19"] = "House_Bed_pillow";
            analyticsObjectNamesData["LocationHouse-20"] = "House_Bed_shoes";
            analyticsObjectNamesData["LocationHouse-21"] = "House_Bed_pijamas";
            analyticsObjectNamesData["LocationHouse-22"] = "House_Bed";
            analyticsObjectNamesData["LocationHouse-23"] = "House_oven_mice";
            analyticsObjectNamesData["LocationHouse-24"] = "House_oven_brush";
            analyticsObjectNamesData["LocationHouse-25"] = "House_oven_trashcan";
            analyticsObjectNamesData["LocationHouse-26"] = "House_oven_cupboard";
            // Keys 26 and 27 share House_oven_cupboard, and keys 41 and 42 further down share
            // House_dishes.
            analyticsObjectNamesData["LocationHouse-27"] = "House_oven_cupboard";
            analyticsObjectNamesData["LocationHouse-28"] = "House_Tube_soap";
            analyticsObjectNamesData["LocationHouse-29"] = "House_oven_cup";
            analyticsObjectNamesData["LocationHouse-30"] = "House_Fridge_chocolate";
            analyticsObjectNamesData["LocationHouse-31"] = "House_Fridge_Cake";
            analyticsObjectNamesData["LocationHouse-32"] = "House_Fridge_fruits";
            analyticsObjectNamesData["LocationHouse-33"] = "House_Fridge_milk";
            analyticsObjectNamesData["LocationHouse-34"] = "House_Fridge";
            analyticsObjectNamesData["LocationHouse-35"] = "House_Tube_shower";
            analyticsObjectNamesData["LocationHouse-36"] = "House_Towels";
            analyticsObjectNamesData["LocationHouse-37"] = "House_Tube_carpet";
            analyticsObjectNamesData["LocationHouse-38"] = "House_Tube";
            analyticsObjectNamesData["LocationHouse-39"] = "House_Toilet";
            analyticsObjectNamesData["LocationHouse-40"] = "House_Tube_toothpaste";
            analyticsObjectNamesData["LocationHouse-41"] = "House_dishes";
            analyticsObjectNamesData["LocationHouse-42"] = "House_dishes";
            analyticsObjectNamesData["LocationHouse-43"] = "House_oven_eggs";
            analyticsObjectNamesData["LocationHouse-44"] = "House_oven_kettle";
            analyticsObjectNamesData["LocationHouse-45"] = "House_Fridge_forks";
            analyticsObjectNamesData["LocationHouse-46"] = "House_oven";
            analyticsObjectNamesData["LocationHouse-47"] = "House_sofa_car";
            analyticsObjectNamesData["LocationHouse-48"] = "House_table_lamp";
            analyticsObjectNamesData["LocationHouse-49"] = "House_sofa_frame";
            analyticsObjectNamesData["LocationHouse-50"] = "House_sofa_tv";
            analyticsObjectNamesData["LocationHouse-51"] = "House_sofa_bird";
            analyticsObjectNamesData["LocationHouse-52"] = "House_sofa_drawing";
            analyticsObjectNamesData["LocationHouse-53"] = "House_table_clock";
            analyticsObjectNamesData["LocationHouse-54"] = "House_cat";
            analyticsObjectNamesData["LocationHouse-55"] = "House_fan";
            analyticsObjectNamesData["LocationHouse-56"] = "House_coffeetable";
            analyticsObjectNamesData["LocationHouse-57"] = "House_sofa";

            //Beach
            analyticsObjectNamesData["LocationBeach_1"] = "Beach_Sail";
            // Beach keys run from 1 to 27 and use an underscore again.
            analyticsObjectNamesData["LocationBeach_2"] = "Beach_Sail_lifebouy";
            analyticsObjectNamesData["LocationBeach_3"] = "Beach_Sail_anchor";
            analyticsObjectNamesData["LocationBeach_4"] = "Beach_sandtoy_bunny";
            analyticsObjectNamesData["LocationBeach_5"] = "Beach_IcecreamCar_flags";
            analyticsObjectNamesData["LocationBeach_6"] = "Beach_IcecreamCar";
            analyticsObjectNamesData["LocationBeach_7"] = "Beach_IcecreamCar_icecreams";
            analyticsObjectNamesData["LocationBeach_8"] = "Beach_dolphin";
            analyticsObjectNamesData["LocationBeach_9"] = "Beach_birds";
            analyticsObjectNamesData["LocationBeach_10"] = "Beach_boat";
            analyticsObjectNamesData["LocationBeach_11"] = "Beach_Submarine";
            analyticsObjectNamesData["LocationBeach_12"] = "Beach_chair";
            analyticsObjectNamesData["LocationBeach_13"] = "Beach_umbrellas";
            analyticsObjectNamesData["LocationBeach_14"] = "Beach_sandtoy";
            analyticsObjectNamesData["LocationBeach_15"] = "Beach_sandtoy_shells";
            analyticsObjectNamesData["LocationBeach_16"] = "Beach_bar";
            analyticsObjectNamesData["LocationBeach_17"] = "Beach_drinks";
            analyticsObjectNamesData["LocationBeach_18"] = "Beach_star";
            analyticsObjectNamesData["LocationBeach_19"] = "Beach_surfer";
            analyticsObjectNamesData["LocationBeach_20"] = "Beach_mices";
            analyticsObjectNamesData["LocationBeach_21"] = "Beach_sunkitty";
            analyticsObjectNamesData["LocationBeach_22"] = "Beach_cats";
            analyticsObjectNamesData["LocationBeach_23"] = "Beach_palms";
            analyticsObjectNamesData["LocationBeach_24"] = "Beach_tree";
            analyticsObjectNamesData["LocationBeach_25"] = "Beach_Sail_monkey";
            analyticsObjectNamesData["LocationBeach_26"] = "Beach_dock";
            // Last entry in the table. A drawing with no line here is logged under its raw
            // identifier, and the missing-key message is printed.
            analyticsObjectNamesData["LocationBeach_27"] = "Beach_sandtoy_castle";
        }
        #endregion
    }
}
