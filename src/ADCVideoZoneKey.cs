/// <summary>
/// Lists two video zone keys, Interstitial and Rewarded, numbered from zero.
/// </summary>
public enum ADCVideoZoneKey {
 
   Interstitial,
  
   Rewarded
} 
