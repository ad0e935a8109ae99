/*
 * Draws an immediate-mode GUI panel in the top right corner of the screen showing frame rate and
 * reserved memory, each as a coloured text line above a scrolling bar graph. The panel height is
 * split in half, with FPS in the upper half and memory in the lower. OnGUI recomputes currentFps
 * and currentMemMB while drawing. About once a second, Update pushes one new two-pixel column into
 * each graph texture, using the values from the latest GUI pass. The textures are rebuilt in Start
 * and OnEnable and released in OnDestroy.
 */
using UnityEngine;
using Dradato.Commons.Logging;
using Dradato.Unity.Debugging;
using Dradato.Unity.Debugging.Console;
using UnityEngine.Profiling;

namespace Dradato.Unity.Debugging
{
    /// <summary>
    /// This class extends a GameObject Instance with a FPS and Memory Usage visulization.
    /// This panel can be positioned and resized in editor via display attributes.
    /// </summary>
    [DisallowMultipleComponent]
    [HelpURL("https://docs.example/wiki/Unity_InGame_FPS")]
    public class FPSMEMDisplay : MonoBehaviour
    {
        /// <summary>
        /// Exponentially smoothed frame duration in seconds. Each Update moves it a tenth of the
        /// way toward the latest Time.deltaTime.
        /// </summary>
        private float timeDelta;
        /// <summary>
        /// Milliseconds accumulated since the last graph update.
        /// </summary>
        private float timeThreshold;
        /// <summary>
        /// Written by drawFPS during OnGUI and read by the colour and graph code, so the graph
        /// always uses the value from the most recent GUI pass.
        /// </summary>
        private float currentFps = 1;
        /// <summary>
        /// Reserved memory in whole megabytes, set in drawMEM.
        /// </summary>
        private uint currentMemMB;
        private Rect displayRect;
        private GUIStyle style;
        private Texture2D background;
        private Texture2D fpsGraph;
        private Texture2D memGraph;
        /// <summary>
        /// The graph dimensions are derived in initGraphTextures from the display size and font
        /// size.
        /// </summary>
        private int graphWidth;
        private int graphHeight;

        [Range(10, 30)]
        public int fontSize = 16;

        /// <summary>
        /// The width must be even because the graphs scroll in two-pixel columns. OnEnable disables
        /// the component when the width is odd.
        /// </summary>
        [Tooltip("Enter an even value.")]
        [Range(200, 600)]
        public int displayWidth = 300;

        [Range(200, 400)]
        public int displayHeight = 300;

        /// <summary>
        /// Traffic-light colours shared by the FPS and memory thresholds.
        /// </summary>
        Color good = Color.green;
        Color avarage = Color.yellow;
        Color critical = Color.red;



        public FPSMEMDisplay()
        {

        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        public void Start()
        {
            // Unity calls OnEnable before Start, so on the first enable the style is still null
            // and OnEnable skips the font update. The style is created here only once.
            if (this.style == null)
            {
                this.style = new GUIStyle();
                this.style.alignment = TextAnchor.UpperLeft;
                this.style.fontSize = this.fontSize;
            }
            // The panel is anchored using Screen.width at this moment, so a later resize does not
            // move it until Start or OnEnable runs again.
            this.displayRect = new Rect(Screen.width - this.displayWidth, 0, this.displayWidth, this.displayHeight);
            this.initGraphTextures();
        }

        /// <summary>
        /// Raises the enable event.
        /// </summary>
        public void OnEnable()
        {
            // An odd width disables the component before any textures are built.
            if (this.displayWidth % 2 == 1)
            {
                UnityLogger.editorError("FPSMEMDisplay displayWidth must have an even value!");
                this.enabled = false;
                return;
            }
            // Textures are rebuilt on every enable so that inspector changes to the size take
            // effect. initGraphTextures releases the previous set first, which covers the double
            // initialisation from OnEnable followed by Start.
            this.displayRect = new Rect(Screen.width - this.displayWidth, 0, this.displayWidth, this.displayHeight);
            if (this.style != null)
            {
                this.style.fontSize = this.fontSize;
            }
            this.initGraphTextures();
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        public void Update()
        {
            // Example: a smoothed value of 0.016 s followed by a 0.026 s frame becomes 0.016 +
            // 0.010 × 0.1 = 0.017 s.
            this.timeDelta += (Time.deltaTime - this.timeDelta) * 0.1f;
            // Once 1000 ms have accumulated, roughly one second has passed.
            this.timeThreshold += Time.deltaTime * 1000f;
            // every second
            if (this.timeThreshold >= 1000)
            {
                this.updateFPSGraph();
                this.updateMEMGraph();
                // Resetting to zero discards the overshoot, so each interval is at least one
                // second and usually slightly more.
                this.timeThreshold = 0f;
            }
        }

        /// <summary>
        /// On GUI this instance.
        /// </summary>
        public void OnGUI()
        {
            // draw panel BG
            this.drawBG();

            // draw fps information
            this.drawFPS();

            // draw Memory Usage information
            this.drawMEM();

            // draw graphs
            GUI.DrawTexture(new Rect(this.displayRect.x, this.displayRect.y + this.fontSize + 5, this.graphWidth, this.graphHeight), this.fpsGraph, ScaleMode.StretchToFill, true);
            // The memory graph starts half the panel height below the top of the screen, where the
            // panel itself begins, plus the label height and a 5 pixel gap.
            GUI.DrawTexture(new Rect(this.displayRect.x, (this.displayRect.height / 2.0f) + this.fontSize + 5, this.graphWidth, this.graphHeight), this.memGraph, ScaleMode.StretchToFill, true);
        }

        /// <summary>
        /// Determines the color of the current FPS.
        /// </summary>
        /// <returns>The color.</returns>
        private Color fpsColor()
        {
            // Below 20 FPS the colour is red, below 30 yellow, otherwise green. For example, 25
            // FPS is shown in yellow.
            if (this.currentFps < 20f)
            {
                return this.critical;
            }
            else if (this.currentFps < 30f)
            {
                return this.avarage;
            }
            return this.good;
        }

        /// <summary>
        /// Determines the color of the current RAM usage.
        /// </summary>
        /// <returns>The color.</returns>
        private Color memColor()
        {
            // systemMemoryMB is in MB
            int systemMemoryMB = SystemInfo.systemMemorySize;
            // SystemInfo.systemMemorySize is in MB. With 16384 MB installed, usage below 8192 MB
            // is green, below 12288 MB yellow, and from 12288 MB up red.
            if (this.currentMemMB < systemMemoryMB * 0.5f)
            {
                return good;
            }
            else if (this.currentMemMB < systemMemoryMB * 0.75f)
            {
                return this.avarage;
            }
            return this.critical;
        }

        public void OnDestroy()
        {
            this.destroyGraphTextures();
        }

        /// <summary>
        /// Called before the first creation as well, while the fields are still null.
        /// </summary>
        private void destroyGraphTextures()
        {
            Destroy(this.background);
            Destroy(this.fpsGraph);
            Destroy(this.memGraph);
        }

        /// <summary>
        /// Initializes the graph textures, releasing those of an earlier init.
        /// </summary>
        private void initGraphTextures()
        {
            this.destroyGraphTextures();
            this.background = new Texture2D(this.displayWidth, this.displayHeight, TextureFormat.ARGB32, false);
            this.background.hideFlags = HideFlags.HideAndDontSave;

            this.graphWidth = this.displayWidth;
            // For example, a height of 300 with font size 16 gives 150 − 16 − 10 = 124 pixel tall
            // graphs.
            this.graphHeight = (this.displayHeight / 2) - this.fontSize - 10;

            this.fpsGraph = new Texture2D(this.graphWidth, this.graphHeight, TextureFormat.ARGB32, false);
            this.fpsGraph.hideFlags = HideFlags.HideAndDontSave;
            // Every pixel is set to transparent so the graph starts empty and reveals only the
            // bars as they scroll in.
            Color[] blank = new Color[this.graphWidth * this.graphHeight];
            for (int i = 0; i < blank.Length; i++)
            {
                blank[i] = Color.clear;
            }
            this.fpsGraph.SetPixels(blank);
            this.fpsGraph.Apply();

            this.memGraph = new Texture2D(this.graphWidth, this.graphHeight, TextureFormat.ARGB32, false);
            this.memGraph.hideFlags = HideFlags.HideAndDontSave;
            Color[] graphBlank = new Color[this.graphWidth * this.graphHeight];
            for (int i = 0; i < graphBlank.Length; i++)
            {
                graphBlank[i] = Color.clear;
            }
            this.memGraph.SetPixels(graphBlank);
            this.memGraph.Apply();
        }

        /// <summary>
        /// Updates the graph texture.
        /// </summary>
        /// <param name="tex">Tex.</param>
        /// <param name="currentColor">Current color.</param>
        /// <param name="drawHeight">Draw height.</param>
        private void updateGraphTexture(Texture2D tex, Color currentColor, int drawHeight)
        {
            Color c = Color.clear;
            // Each step copies the two-pixel column to its right into x, shifting the graph left
            // by two pixels. The last pair of columns is redrawn with the new value. With a width
            // of 300, columns 0 to 296 are copied from 2 to 298, then columns 298 and 299 are
            // drawn.
            for (int x = 0; x < this.graphWidth; x += 2)
            {
                if (x < this.graphWidth - 2)
                {
                    tex.SetPixels(x, 0, 2, this.graphHeight, tex.GetPixels(x + 2, 0, 2, this.graphHeight));
                }
                else
                {
                    for (int y = 0; y < this.graphHeight; y++)
                    {
                        c = Color.clear;
                        // Rows below drawHeight form a bar rising from row 0. A drawHeight above
                        // graphHeight simply fills the whole column.
                        if (y < drawHeight)
                        {
                            c = currentColor;
                        }
                        // The middle row is always painted in a fixed blue as a reference line,
                        // drawn over the bar. It marks 30 FPS on the FPS graph and half the system
                        // memory on the memory graph.
                        if (y == this.graphHeight / 2)
                        {
                            c = new Color32(0, 144, 255, 255);
                        }
                        tex.SetPixel(x, y, c);
                        tex.SetPixel(x + 1, y, c);
                    }
                }
            }
            // Apply uploads the edited pixels to the GPU; without it the drawn texture would not
            // change.
            tex.Apply();
        }

        /// <summary>
        /// Updates the FPS graph.
        /// </summary>
        private void updateFPSGraph()
        {
            // The FPS Target has to be an estimated value
            float fpsTarget = 60f;

            // Height of the current FPS budget.
            int drawHeight = Mathf.RoundToInt((this.currentFps / fpsTarget) * this.graphHeight);
            // The bar height is scaled against a fixed 60 FPS. For example, 45 FPS with a graph
            // height of 124 gives round(0.75 × 124) = 93 rows.
            this.updateGraphTexture(this.fpsGraph, this.fpsColor(), drawHeight);

        }

        /// <summary>
        /// Updates the RAM Usage graph.
        /// </summary>
        private void updateMEMGraph()
        {
            float memTarget = SystemInfo.systemMemorySize;
            // For example, 4096 MB used out of 16384 MB with a graph height of 124 gives
            // round(0.25 × 124) = 31 rows.
            int drawHeight = Mathf.RoundToInt((float)this.currentMemMB / memTarget * this.graphHeight);
            this.updateGraphTexture(this.memGraph, this.memColor(), drawHeight);
        }

        /// <summary>
        /// Draws the panel background.
        /// </summary>
        private void drawBG()
        {
            if (this.background != null)
            {
                // The background texture is tinted black at 80% opacity through GUI.color. The
                // previous colour is restored so that later GUI drawing is not affected.
                Color oldColor = GUI.color;
                GUI.color = new Color(0, 0, 0, 0.8f);
                GUI.DrawTexture(this.displayRect, this.background, ScaleMode.StretchToFill, true);
                GUI.color = oldColor;
            }
        }

        /// <summary>
        /// Draws the FPS information.
        /// </summary>
        private void drawFPS()
        {
            // For example, a smoothed delta of 0.017 s gives about 58.8, displayed as "59 FPS
            // (17.0 ms)".
            this.currentFps = 1 / this.timeDelta;
            float timeDeltaMS = this.timeDelta * 1000;
            this.style.normal.textColor = this.fpsColor();
            GUI.Label(new Rect(this.displayRect.x + 5, this.displayRect.y, this.displayWidth, this.fontSize), string.Format("{0:0.} FPS ({1:0.0} ms)", currentFps, timeDeltaMS), this.style);
        }

        /// <summary>
        /// Draws the RAM Usage information.
        /// </summary>
        private void drawMEM()
        {
            // The profiler value is in bytes, and the two integer divisions round down to whole
            // megabytes.
            this.currentMemMB = Profiler.GetTotalReservedMemory() / 1024 / 1024;
            int maxMB = SystemInfo.systemMemorySize;
            this.style.normal.textColor = memColor();
            // The label sits at half the display height, using integer division.
            GUI.Label(new Rect(this.displayRect.x + 5, this.displayHeight / 2, this.displayWidth, this.fontSize), string.Format("RAM Used:{0:0} MB / Max:{1:0} MB", this.currentMemMB, maxMB), style);

        }
    }
}
