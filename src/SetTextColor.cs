/*
 * Gets and sets the renderer material's colour; without a renderer, reads return white and writes
 * are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class SetTextColor : MonoBehaviour
{
	private Renderer _renderer;

	public Color color
	{
		get
		{
			return _renderer != null ? _renderer.material.color : Color.white;
		}
		set
		{
			if( _renderer != null )
			{
				_renderer.material.color = value;
			}
		}
	}

	void Awake()
	{
		_renderer = renderer;
	}
}
