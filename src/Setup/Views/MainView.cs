/*
 * Main screen that shows one product's state and relays access changes from the simulator
 * connection. ProductDetector is the shared state: LoadProductData fills it, LoadActivations flags
 * entries in it, and UpdateProductStatus reads the ConfigKeys.ProductName entry into productPanel
 * and simConnect. That refresh runs once on load and again whenever ProductDetector reports a
 * change. The window handle, message number and message draining pass straight through to
 * simConnect, and Shutdown disconnects it and stops detection.
 */
using System.Collections.Generic;
using System;
using System.Timers;
using Microsoft.FlightSimulator.SimConnect;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;

namespace Setup.Views
{
    /// <summary>
    /// 提供了针对该产品的状态，操作方法
    /// </summary>
    public partial class MainView : UserControl
    {
        /// <summary>
        /// Private, so outside code can subscribe only through AddStatusChangedHandler and
        /// RemoveStatusChangedHandler.
        /// </summary>
        private event EventHandler<bool> AccessStatusChanged;

        /// <summary>
        /// Created along with the view; the constructor subscribes to it, and OnLoaded connects it.
        /// </summary>
        private SimConnectClient simConnect = new SimConnectClient();

        public MainView()
        {
            Logger.Debug("MainView initializing");
            InitializeComponent();
            // The subscription is made before OnLoaded connects, so access changes raised after
            // the connection reach this view.
            SubscribeRegistrationStatusEvents();
            ProductDetector.SubscribeProductChanged(OnProductChanged);
            Logger.Debug("MainView initialized");
        }

        #region 动态授权状态显示
        public void AddStatusChangedHandler(EventHandler<bool> handler)
        {
            AccessStatusChanged += handler;
        }


        public void RemoveStatusChangedHandler(EventHandler<bool> handler)
        {
            AccessStatusChanged -= handler;
        }
        #endregion

        /// <summary>
        /// The order matters. Products must be loaded before activations, because LoadActivations
        /// only flags products that ProductDetector already knows. The panel and SetAccess then
        /// read those flags, and the simulator connects last.
        /// </summary>
        public async void OnLoaded(object sender, EventArgs e)
        {
            ProductDetector.Detect();
            await LoadProductData();
            await LoadActivations();
            UpdateProductStatus();
            simConnect.Connect();
        }

        /// <summary>
        /// Pass-through to simConnect, which owns the handle, the message number and the draining
        /// of messages.
        /// </summary>
        public void SetWindowHandle(nint handle)
        {
            simConnect.SetWindowHandle(handle);
        }

        public int GetWindowMessage()
        {
            return simConnect.GetWindowMessage();
        }

        public void ReceiveMessages()
        {
            simConnect.ReceiveMessages();
        }

        #region 释放资源
        /// <summary>
        /// Disconnects before stopping detection; the subscriptions made in the constructor stay in
        /// place.
        /// </summary>
        public void Shutdown()
        {
            simConnect.Disconnect();
            ProductDetector.Stop();
        }
        #endregion

        private async Task LoadProductData()
        {
            try
            {
                List<UsageRecord> products = await ApiClient.FetchItemsAsync();
                // A null list only logs a warning and leaves ProductDetector's products as they
                // were.
                if (products != null)
                {
                    ProductDetector.UpdateProducts(products);
                    Logger.Info("Products loaded");
                }
                else
                {
                    Logger.Warning("No products received");
                }
            }
            catch (Exception ex)
            {
                Logger.Warning("Failed to load products: " + ex.Message);
            }
        }

        /// <summary>
        /// Access is only ever set to true here. An activation whose product name is not found is
        /// skipped, and failures are logged as in LoadProductData.
        /// </summary>
        private async Task LoadActivations()
        {
            Logger.Info("Loading activations");
            try
            {
                // The session token from SessionStore is sent with the request.
                List<LogEntry> activations = await ApiClient.FetchAuthorizedItemsAsync(SessionStore.GetToken());
                if (activations != null)
                {
                    // A duplicate activation for the same product just sets the flag to true
                    // again.
                    foreach (var activation in activations)
                    {
                        var product = ProductDetector.GetProduct(activation.ProductName);
                        if (product != null)
                        {
                            product.HasAccess = true;
                            Logger.Debug("Access granted: " + product.ProductName + ".");
                        }
                    }
                }
                Logger.Info("Activations loaded");
            }
            catch (Exception ex)
            {
                Logger.Warning("Failed to load activations: " + ex.Message);
            }
        }

        /// <summary>
        /// The changed product's name is ignored, so any change refreshes the ConfigKeys.ProductName
        /// product.
        /// </summary>
        private void OnProductChanged(string productName)
        {
            UpdateProductStatus();
        }

        /// <summary>
        /// If no product exists under ConfigKeys.ProductName, the panel keeps its old values and
        /// simConnect is not told about access.
        /// </summary>
        private void UpdateProductStatus()
        {
            var product = ProductDetector.GetProduct(ConfigKeys.ProductName);
            if (product != null)
            {
                productPanel.ProductName = product.ProductName;
                productPanel.IsProductInstalled = product.IsInstalled;
                productPanel.HasAccess = product.HasAccess;
                productPanel.ProductInstalledVersion = product.InstalledVersion;
                productPanel.ProductChangeLog = product.ChangeLog;
                // Two lines joined by a newline: for UpdateTime T and Size S, the title reads
                // 更新时间:T, then 大小:S.
                productPanel.LogTitle = "更新时间:" + product.UpdateTime + "\n大小:" + product.Size;
                productPanel.HasUpdate = product.HasUpdate;
                productPanel.SetChangeLogUrl(product.ChangeLogUrl);
                productPanel.SetDownloadUrl(product.DownloadUrl);
                // simConnect is given the access state on every refresh, including each one caused
                // by a product change.
                simConnect.SetAccess(product.HasAccess);
            }
        }

        #region 动态授权状态显示
        private void SubscribeRegistrationStatusEvents()
        {
            simConnect.HasAccessChanged += OnAccessStatusChanged;
            Logger.Debug("Subscribed to registration status events");
        }
        #endregion

        #region 事件处理
        private void OnAccessStatusChanged(object sender, bool hasAccess)
        {
            // 触发自定义事件
            AccessStatusChanged?.Invoke(this, hasAccess);
        }
        #endregion
    }
}
