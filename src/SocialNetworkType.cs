/// <summary>
/// Four social networks, numbered from zero in the order listed.
/// </summary>
public enum SocialNetworkType {
 
   VK,
  
   FACEBOOK,
  
   TWITTER,
  
   INSTAGRAM
} 
