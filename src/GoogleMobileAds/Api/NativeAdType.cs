/*
 * Kinds of native ad that can be loaded; custom templates are the only kind.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
