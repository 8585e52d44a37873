/*
 * Three-valued gender choice; Unknown is first, so it is the enum's default value 0.
 */
using UnityEngine;


namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
