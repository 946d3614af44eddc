/*
 * Draws 128×128 thumbnails of the 78 levels (13 stages × 6) from Common.levelData, plotting each
 * block cell as a dark 2×2 pixel square on a 3-pixel pitch. Awake allocates the static placeholder
 * textures once and keeps the instance that runs coroutines. StagesScript assigns these same
 * Texture2D objects to button materials straight away, and they change in place when drawn. Kick
 * must run after Common.levelData is set, and it only starts work while the last texture is still
 * 1 pixel wide. CreateStageImages then starts drawing one level per frame.
 */
using System.Collections;
using UnityEngine;

public class StageImageHelper : MonoBehaviour
{
    const int kiStageCount = 78;

    /// <summary>
    /// Static, so the array is allocated only once even when Awake runs again on a later scene
    /// load.
    /// </summary>
    static Texture2D[] s_textureArray = null;        public static Texture2D[] Textures { get { return s_textureArray; } }

    static StageImageHelper s_instance = null;

    void Awake()
    {
        if (s_textureArray == null)
        {
            s_textureArray = new Texture2D[kiStageCount];
            for (int i = 0; i < kiStageCount; ++i)
            {
                s_textureArray[i] = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                s_textureArray[i].SetPixel(1, 1, Color.clear);
            }
        }
        s_instance = this;
    }

    public static void Kick()
    {
        if (s_textureArray[kiStageCount - 1].width == 1)
        {
            s_instance.StartCoroutine(CreateStageImages());
        }
    }

    static IEnumerator CreateStageImages()
    {
        for (int i = 0; i < kiStageCount; ++i)
        {
            KickCreateStageImage(i);
            yield return 0;
        }
    }

    static void KickCreateStageImage(int stageIndex)
    {
        s_instance.StartCoroutine(CreateStageImage(stageIndex));
    }

    static IEnumerator CreateStageImage(int stageIndex)
    {
        GridBlockData[,,] levelData = Common.levelData;
        Texture2D texture = s_textureArray[stageIndex];

        const int textureWidth = 128;
        const int textureHeight = 128;

        // Resize grows the 1×1 placeholder in place; every pixel is cleared next because resized
        // contents are undefined.
        texture.Resize(textureWidth, textureHeight);

        for (int x = 0; x < textureWidth; ++x)
            for (int y = 0; y < textureHeight; ++y)
                texture.SetPixel(x, y, Color.clear);
        texture.Apply();

        Color colour = new Color(0.125f, 0.125f, 0.125f, 1.0f);

        const int kiGridWidth = 12;
        const int kiGridHeight = 10;
        const int kiGridX = 34;
        const int kiGridY = 51;
        const int kiPixelMultiple = 3;

        for (int x = 0; x < kiGridWidth; ++x)
        {
            for (int y = 0; y < kiGridHeight; ++y)
            {
                if (levelData[stageIndex, x, y].blockValue == Common.BLOCKTYPES.BLOCK
                    || levelData[stageIndex, x, y].blockValue == Common.BLOCKTYPES.BLOCK_NO_IMAGE_BREAK
                    || levelData[stageIndex, x, y].blockValue == Common.BLOCKTYPES.BLOCK_NO_IMAGE_BREAK_UNWALKABLE)
                {
                    // Example: cell x=2, y=0 covers pixels 40..41 by 51..52; the 12×10 grid spans
                    // x 34..68 and y 51..79 of the 128×128 texture.
                    int x0 = kiGridX + x * kiPixelMultiple;
                    int x1 = kiGridX + 1 + x * kiPixelMultiple;
                    int y0 = kiGridY + y * kiPixelMultiple;
                    int y1 = kiGridY + 1 + y * kiPixelMultiple;
                    texture.SetPixel(x0, y0, colour);
                    texture.SetPixel(x1, y0, colour);
                    texture.SetPixel(x0, y1, colour);
                    texture.SetPixel(x1, y1, colour);
                }
            }
        }

        texture.filterMode = FilterMode.Point;
        texture.Apply();
        yield return 0;
    }
}
