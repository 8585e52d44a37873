/*
 * Event data for a failed ad load, carrying the failure text.
 */
namespace GoogleMobileAds.Api
{
  using System;

  public class AdFailedToLoadEventArgs : EventArgs
  {
    public string Message { get; set; }
  }
}
