// Stand-in of NGUI's UIPanel, UIDraggablePanel, UIRoot and UIButton: values kept, the draggable panel moves its transform.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha { get; set; } = 1f;
}

public class UIDraggablePanel : MonoBehaviour
{
	private bool _started;
	private Vector3 _startPosition;

	internal void Start() { Mark(); }

	private void Mark()
	{
		if (_started) return;
		_started = true;
		_startPosition = transform.localPosition;
	}

	public void ResetPosition()
	{
		Mark();
		transform.localPosition = _startPosition;
	}

	public void MoveRelative(Vector3 relative)
	{
		Mark();
		transform.localPosition += relative;
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIButton : MonoBehaviour
{
}
