using UnityEngine;

public class SpriteAnim : MonoBehaviour 
{
	[HideInInspector] [SerializeField]
	private Vector2 _pixelOffset;
	private Vector2 _previousPixelOffset;
	[ExposeProperty]
	public Vector2 pixelOffset
	{	
		get { return _pixelOffset; }
		set
		{
			_pixelOffset = value;
			_previousPixelOffset = _pixelOffset;
			CalculatePixelPosition();
		}
	}
	
	[HideInInspector] [SerializeField]
	private float _pixelWide;
	private float _previousPixelWide;
	[ExposeProperty]
	public float pixelWide
	{	
		get { return _pixelWide; }
		set
		{
			_pixelWide = value;
			_previousPixelWide = _pixelWide;
			CalculatePixelPosition();
		}
	}
	
	private Vector3 lastParentPosition;
	private Vector3 lastPosition;
	private int     lastFrameCount;
	private int     currentFrameLoop;
	private Entity  parentEntity;
	
	private float maxDeltaPosition = 0.1f;
	
	void OnEnable()
	{
		_previousPixelWide = _pixelWide;
		_previousPixelOffset = _pixelOffset;
		
		Init();
	}

	void Init()
	{
		lastParentPosition = transform.parent.position;
		
		parentEntity       = transform.parent.gameObject.GetComponent<Entity>();
		
		CalculatePixelPosition();
	}
	
	void UpdateFrameCount()
	{
		currentFrameLoop += (Time.frameCount - lastFrameCount);
		lastFrameCount    = Time.frameCount;
		
		if(parentEntity.speed == 0 || currentFrameLoop >= parentEntity.moveFrameRate)
			currentFrameLoop = 0;
		
		lastFrameCount = Time.frameCount;
	}

	void CalculatePixelPosition()
	{
		Vector3 parentPosition   = transform.parent.position;
		transform.position       = new Vector3(Mathf.Round(parentPosition.x / pixelWide) * pixelWide + pixelOffset.x, Mathf.Round(parentPosition.y / pixelWide) * pixelWide + pixelOffset.y, transform.position.z);
		lastPosition             = transform.position;
	}

	void KeepInPlace()
	{
		if(transform.position != lastPosition)
			transform.position = new Vector3(lastPosition.x, lastPosition.y, transform.position.z);
	}
	
	bool HasToStayInPlace()
	{
		// we need to stay in place if we are being animated as we don't know where the parent is moving 
		// (we stay in the next frame in which it's not moving to make sure we stay aligned with the parent)
		bool isAnimated = currentFrameLoop > 0 && Vector3.Distance(lastParentPosition, transform.parent.position) < maxDeltaPosition;
		// if we don't move from the last frame, stay in the same place (avoid moving the transform if nothing changed)
		bool noMove  = lastParentPosition == transform.parent.position;
		lastParentPosition = transform.parent.position;
		return isAnimated || noMove;
	}

	void UpdatePixelPosition()
	{
		if(HasToStayInPlace())
			KeepInPlace();
		else
			CalculatePixelPosition();
	}
	
	void Update()
	{
		if(_pixelWide != _previousPixelWide)
			pixelWide = _pixelWide;
		
		if(_pixelOffset != _previousPixelOffset)
			pixelOffset = _pixelOffset;
		
		UpdateFrameCount();
		
		UpdatePixelPosition();
	}
	
}
