/*
 * Shows one-time balloon notifications about an expiring or expired subscription and an expired
 * trial for one product. A lazily created single instance is set up once by Initialize, which
 * loads earlier "already shown" flags from a JSON registry value. Setting a flag before each
 * notification raises PropertyChanged, and the handler writes the state back for the two
 * subscription flags only. The trial flag is not serialized, so it lasts only while the process
 * runs. Clicks on a notification run handlers that open the product page or publish a license
 * change event.
 */
using System;
using System.ComponentModel;
using ActivationDialogs;
using Devart.Shell;
using Devart.Shell.Common;
using Newtonsoft.Json;

namespace lex0t4eleEPt39HfZhw
{
  internal class BannerNotificator
  {
    protected BannerNotificator()
    { }

    public static BannerNotificator GetInstance()
    {
      if (instance == null)
        instance = new BannerNotificator();
      return instance;
    }

    public void Initialize(IProductInfo productInfo)
    {
       // Only the first call takes effect; later calls with another product are ignored.
       if (this.productInfo != null)
          return;

      this.productInfo = productInfo;

      this.state = new NotificationState();

      var key = LicensingRegistry.GetLicensingRegistryKey(productInfo, false);
      if (key != null)
      {
        try
        {
          var value = key.GetValue(StringLookup.GetString(28256), null) as string;
          if (!string.IsNullOrEmpty(value))
            this.state = JsonConvert.DeserializeObject<NotificationState>(value);
        }
        catch
        {
        }
        finally
        {
          key.Close();
        }
      }

      // Subscribed after loading so the handler is attached to whichever state object was finally
      // kept.
      this.state.PropertyChanged += state_PropertyChanged;
    }

    public void ResetState()
    {
      this.state = new NotificationState();
      SaveState(this.state, productInfo);
    }

    public void ShowSubscriptionExpiringNotification()
    {
      // Each notification is shown at most once per stored state; setting the flag first also
      // saves it to the registry through the change handler.
      if (this.state.SubscriptionExpiredInTwoWeeksShowed)
        return;

      this.state.SubscriptionExpiredInTwoWeeksShowed = true;
      var notification = new NotificationInfo
      {
        Caption = this.productInfo.GetString(ProductInfoString.ProductName),
        Text = ResourceLocalizer.Localize(StringLookup.GetString(28286)),
        Image = this.productInfo.GetImage(ProductImage.Icon16),
        AutoHideDelay = 20000,
        ItemClick = SubscriptionInTwoWeeksNotification_Click
      };
      ShowNotification(notification);
    }

    public void ShowSubscriptionExpiredNotification()
    {
      if (this.state.SubscriptionExpiredShowed)
        return;

      this.state.SubscriptionExpiredShowed = true;
      var notification = new NotificationInfo
      {
        Caption = this.productInfo.GetString(ProductInfoString.ProductName),
        Text = ResourceLocalizer.Localize(StringLookup.GetString(28352)),
        Image = this.productInfo.GetImage(ProductImage.Icon16),
        AutoHideDelay = 20000,
        ItemClick = SubscriptionNotification_Click
      };
      ShowNotification(notification);
    }

    public void ShowTrialExpiredNotification(int days)
    {
      if (this.state.TrialExpiresShowed)
        return;

      // This flag is not persisted, so the trial message can appear again in a later run.
      this.state.TrialExpiresShowed = true;

      var notification = new NotificationInfo
      {
        Caption = this.productInfo.GetString(ProductInfoString.ProductName),
        Text = string.Format(ResourceLocalizer.Localize(StringLookup.GetString(28418)), days),
        Image = this.productInfo.GetImage(ProductImage.Icon16),
        AutoHideDelay = 20000,
        ItemClick = StoreNotification_Click
      };

      // Goes straight to the service instead of ShowNotification, so this message gets no random
      // delay before showing.
      var srv = ServiceManager.GetService<INotificationService>();
      if (srv != null)
        srv.ShowNotivication(notification);
    }

    private void ShowNotification(NotificationInfo notification)
    {
      var srv = ServiceManager.GetService<INotificationService>();
      if (srv != null)
      {
        // Random.Next excludes the upper bound, so the delay falls between 10000 and 29999.
        notification.BeforeShowDelay = new Random().Next(10000, 30000);

        srv.ShowNotivication(notification);
      }
    }

    private static void SaveState(NotificationState state, IProductInfo info)
    {
      // Opens the key for writing; serialization or write failures are swallowed, and the key is
      // closed in every case.
      var key = LicensingRegistry.GetLicensingRegistryKey(info, true);
      try
      {
        var value = JsonConvert.SerializeObject(state);
        key.SetValue(StringLookup.GetString(28256), value);
      }
      catch
      {
      }
      finally
      {
        key.Close();
      }
    }

    private void state_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Saves only for the names raised by the two subscription setters; a trial flag change is
      // not written.
      if (e.PropertyName == StringLookup.GetString(28478) || e.PropertyName == StringLookup.GetString(28552))
      {
        SaveState(this.state, this.productInfo);
      }
    }

    private void StoreNotification_Click(string key)
    {
      // The clicked key picks the action: one opens the product page, the other publishes a
      // license change event for this product.
      if (key == StringLookup.GetString(28708))
      {
        var command = new OpenUrlCommand(productInfo.GetString(ProductInfoString.ProductPageUrl), StringLookup.GetString(28606));
        command.Execute(null);
      }
      else if (key == StringLookup.GetString(25396))
      {
        var licenseChangedEvent = EventAggregatorProvider.GetEventAggregator().GetEvent<LicenseChangedEvent>();
        var activationResult = new ActivationResult();
        activationResult.Product = this.productInfo;
        licenseChangedEvent.Publish(activationResult);
      }
    }

    private void SubscriptionInTwoWeeksNotification_Click(string key)
    {
      // Opens the product page whatever key was clicked.
      var command = new OpenUrlCommand(productInfo.GetString(ProductInfoString.ProductPageUrl), StringLookup.GetString(28606));
      command.Execute(null);
    }

    private void SubscriptionNotification_Click(string key)
    {
      if (key == StringLookup.GetString(28650))
      {
        var command = new OpenUrlCommand(productInfo.GetString(ProductInfoString.ProductPageUrl), StringLookup.GetString(28664));
        command.Execute(null);
      }
    }

    private static BannerNotificator instance;

    private IProductInfo productInfo;

    private NotificationState state;


    private class NotificationState : INotifyPropertyChanged
    {
      private bool subscriptionExpiredInTwoWeeksShowed;
      private bool subscriptionExpiredShowed;
      private bool trialExpiresShowed;

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// The short JSON names define the stored format; changing them would stop earlier saved
      /// flags from being read back.
      /// </summary>
      [JsonProperty(PropertyName = "Setw")]
      public bool SubscriptionExpiredInTwoWeeksShowed
      {
        get
        {
          return subscriptionExpiredInTwoWeeksShowed;
        }
        set
        {
          // Raises the event only on a real change, so setting an already true flag does not save
          // again.
          if (subscriptionExpiredInTwoWeeksShowed != value)
          {
            subscriptionExpiredInTwoWeeksShowed = value;
            OnPropertyChanged(StringLookup.GetString(28478));
          }
        }
      }

      [JsonProperty(PropertyName = "Se")]
      public bool SubscriptionExpiredShowed
      {
        get
        {
          return subscriptionExpiredShowed;
        }
        set
        {
          if (subscriptionExpiredShowed != value)
          {
            subscriptionExpiredShowed = value;
            OnPropertyChanged(StringLookup.GetString(28552));
          }
        }
      }

      [JsonIgnore]
      public bool TrialExpiresShowed
      {
        get
        {
          return trialExpiresShowed;
        }
        set
        {
          if (trialExpiresShowed != value)
          {
            trialExpiresShowed = value;
            OnPropertyChanged(StringLookup.GetString(33980));
          }
        }
      }

      private void OnPropertyChanged(string propertyName)
      {
        var handler = PropertyChanged;
        if (handler != null)
        {
          handler(this, new PropertyChangedEventArgs(propertyName));
        }
      }
    }
  }
}
