/// <summary>
/// Video zone types with explicit values; None is zero, the enum default.
/// </summary>
public enum ADCVideoZoneType {
 
   None = 0,
  
   Interstitial = 1,
  
   Rewarded = 2
} 
