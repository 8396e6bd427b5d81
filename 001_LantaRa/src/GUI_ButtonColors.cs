/*
 * Holds one shared color palette for the button and flag transition classes. Border, icon and
 * background each have a normal, a highlight and an inactive color, while the flag has only a
 * normal and a highlight color. The fields are static and exposed only through read-only getters,
 * so all buttons read the same values, and changing a field here recolors every one of them.
 */
using UnityEngine;

public class GUI_ButtonColors {

   static Color ms_colBorder = new Color (1f, 1f, 1f);
   static Color ms_colBorderHighlight = Color.white;
   static Color ms_colBorderInactive = new Color (0.38f, 0.46f, 0.48f, 1f);

   static Color ms_colIcon = new Color (1f, 1f, 1f);
   static Color ms_colIconHighlight = Color.white;
   static Color ms_colIconInactive = new Color (0.38f, 0.46f, 0.48f, 1f);

   static Color ms_colBkg = new Color (0f, 0.28f, 0.34f);
   static Color ms_colBkgHighlight = new Color (0.91f, 0.64f, 0.25f);
   static Color ms_colBkgInactive = new Color (0f, 0.28f, 0.34f);

   /// <summary>
   /// Alpha 0 makes the unhighlighted flag fully transparent, and the highlight fades in to half
   /// opacity.
   /// </summary>
   static Color ms_colFlag = new Color (0f, 0f, 0f, 0f);
   static Color ms_colFlagHighlight = new Color (0.91f, 0.64f, 0.25f, 0.5f);

   public static Color Border {
      get {
         return ms_colBorder;
      }
   }

   public static Color BorderInactive {
      get {
         return ms_colBorderInactive;
      }
   }

   public static Color BorderHighlight {
      get {
         return ms_colBorderHighlight;
      }
   }

   public static Color Icon {
      get {
         return ms_colIcon;
      }
   }

   public static Color IconInactive {
      get {
         return ms_colIconInactive;
      }
   }

   public static Color IconHighlight {
      get {
         return ms_colIconHighlight;
      }
   }

   public static Color Background {
      get {
         return ms_colBkg;
      }
   }

   public static Color BkgInactive {
      get {
         return ms_colBkgInactive;
      }
   }

   public static Color BackgroundHighlight {
      get {
         return ms_colBkgHighlight;
      }
   }

   public static Color Flag {
      get {
         return ms_colFlag;
      }
   }

   public static Color FlagHighlight {
      get {
         return ms_colFlagHighlight;
      }
   }
}
