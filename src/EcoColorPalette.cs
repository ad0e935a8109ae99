/// <summary>
/// Holds five fixed, fully opaque colors behind read-only properties and hands out one shared
/// palette object through Instance, creating it on first use.
/// </summary>
public class EcoColorPalette {
    /// <summary>
    /// Stays null until Instance is first read, then keeps the object every later read returns.
    /// </summary>
    private static EcoColorPalette instance = null;

    /// <summary>
    /// Channels are bytes from 0 to 255 in red, green, blue, alpha order, so alpha 255 makes each
    /// color opaque.
    /// </summary>
    private UnityEngine.Color32 lightBlue = new UnityEngine.Color32(90, 200, 250, 255);
    private UnityEngine.Color32 darkBlue = new UnityEngine.Color32(0, 20, 100, 255);
    private UnityEngine.Color32 grey = new UnityEngine.Color32(51, 51, 51, 255);
    private UnityEngine.Color32 lightGrey = new UnityEngine.Color32(240, 240, 240, 255);
    private UnityEngine.Color32 white = new UnityEngine.Color32(255, 255, 255, 255);

    public static EcoColorPalette Instance {
        get {
            // Creation waits until first access, so later calls reuse the same palette.
            if (instance == null) {
                instance = new EcoColorPalette();
            }
            return instance;
        }
    }

    /// <summary>
    /// Color32 is a struct, so callers get a copy and cannot change the stored color through it.
    /// </summary>
    public UnityEngine.Color32 LightBlue {
        get {
            return lightBlue;
        }
    }

    public UnityEngine.Color32 DarkBlue {
        get {
            return darkBlue;
        }
    }

    public UnityEngine.Color32 Grey {
        get {
            return grey;
        }
    }

    public UnityEngine.Color32 LightGrey {
        get {
            return lightGrey;
        }
    }

    public UnityEngine.Color32 White {
        get {
            return white;
        }
    }
}
