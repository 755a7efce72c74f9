// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UIPanel, UIGrid, UIScrollBar, UIToggle, UIInput):
// they hold the values the scripts set; drawing is the renderer's part and is not done.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public int depth;
	float mAlpha = 1f;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIScrollBar : MonoBehaviour
{
	float mValue;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose state just changed (the host sets it before calling the handler).</summary>
	public static UIToggle current;
	public bool value;
}

public class UIInput : MonoBehaviour
{
	public enum InputType { Standard, AutoCorrect, Password }

	public string value = "";
	public InputType inputType = InputType.Standard;
}

/// <summary>Lays its active children out in rows (or columns), cellWidth by cellHeight, sorted by name.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		Transform[] children = Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i))
			.Where(t => t.gameObject.activeSelf).OrderBy(t => t.name, System.StringComparer.Ordinal).ToArray();
		for (int i = 0; i < children.Length; i++)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			if (arrangement == Arrangement.Vertical) { int t = x; x = y; y = t; }
			children[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, children[i].localPosition.z);
		}
	}
}
