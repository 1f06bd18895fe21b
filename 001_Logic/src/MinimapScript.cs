using UnityEngine;

/// <summary>
/// One tile of the minimap: a room (RoomType set) or a corridor (RoomType null). Tiles start
/// hidden; seen tiles show, visited ones show in the visited colour.
/// </summary>
public class MinimapScript : MonoBehaviour
{
	public RoomTypes? RoomType;

	public Color SeenColor = new Color(0.5f, 0.5f, 0.5f);
	public Color VisitedColor = Color.white;

	private bool visible;
	private bool visited;

	public bool IsVisible
	{
		get { return visible; }
	}

	private void Start()
	{
		Refresh();
	}

	public void SetVisible()
	{
		visible = true;
		Refresh();
	}

	public void SetVisited()
	{
		visible = true;
		visited = true;
		Refresh();
	}

	public void Hide()
	{
		visible = false;
		visited = false;
		Refresh();
	}

	private void Refresh()
	{
		foreach (var r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = visible;
			r.material.color = visited ? VisitedColor : SeenColor;
		}
	}
}
