/*
 * Keeps two static caches of UIImage objects keyed by string, one for plain images and one for
 * stretchable ones, next to a ClearCollections method. Being static, both live for the whole run
 * and are shared by every screen.
 */
namespace CalreVik
{
    using System.Collections.Generic;
    using MonoTouch.UIKit;

    /*
     * Images contain methods for managment images via ui and some images collections
     */
    public static class Images
    {
        private static Dictionary<string, UIImage> images = null;
        private static Dictionary<string, UIImage> stretchableImages;

        

        public static void ClearCollections ()
        {

        }
        
 
    }
}
