using Android.Views;
using Android.Widget;

namespace TALVAVAN.Globals
{
    public static class Global
    {
         /// <summary>
        /// Global variabele met het informatie type
        /// </summary>
        public static eInfoType _InfoType;

        /// <summary>
        /// Global variabele met het item type
        /// </summary>
        public static eItemType _ItemType = eItemType.Onbekend;

       
        /// <summary>
        /// Hulp variabelen om de achtergrond aan te passen.
        /// Gebruikt om de achtergroudkleur te bepalen voor de diverse schermen
        /// </summary>
        public static View myViewBackground;
        /// <summary>
        /// Static view references shared between screens, so the background and logo can be changed
        /// from elsewhere. They stay referenced for the life of the process.
        /// </summary>
        public static ImageView imgLogo;

    }
}
