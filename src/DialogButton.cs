/*
 * Turns a sprite object into a pressable button that is hit-tested through a HUD camera. A press
 * raycasts from the mouse, shrinks the button with an elastic iTween scale and swaps in the
 * pressed sprite, and a release restores the size and the sprite. The click event fires only when
 * the press and the release both hit this same transform, so dragging off before letting go
 * cancels the click. Start must run before Update, because it stores the base scale that every
 * shrink and restore works from, after optional aspect-ratio rescaling. A disabled button still
 * tracks the press but skips the press animation and sprite swap.
 */
using UnityEngine;

public class DialogButton : MonoBehaviour
{
	
	/// <summary>
	/// When false, Update ignores all mouse input for this button.
	/// </summary>
	private bool isActive = true;
	/// <summary>
	/// Subtracted from the base scale on each axis while pressed; a base of 1 with 0.5 gives a
	/// pressed scale of 0.5.
	/// </summary>
	public float offsetX = 0.5f;
	public float offsetY = 0.5f;
	/// <summary>
	/// texture1 is the normal sprite and texture2 the pressed one; both are used only when
	/// hasTexture is set.
	/// </summary>
	public Sprite texture1;
	public Sprite texture2;
	/// <summary>
	/// Set by a press that hits this button and cleared on release, so it marks that the current
	/// hold started here.
	/// </summary>
	private bool isTouchDown;

	
	public bool hasTexture;
	private bool disabled;

	/// <summary>
	/// Start passes these flags to makeMultiresolution; with both false, no rescaling happens.
	/// </summary>
	public bool MultiresPosition = true;
	public bool MultiresScale = true;
	/// <summary>
	/// Reference resolution that makeMultiresolution compares the current screen's aspect ratio
	/// against.
	/// </summary>
	public int DefaultScreenHeight = 640;
	public int DefaultScreenWidth = 960;
	
	private SpriteRenderer render;
	public Camera cam;
	/// <summary>
	/// The pressed transform; non-null means a press is in progress, and it is cleared after every
	/// release.
	/// </summary>
	Transform selected;
	/// <summary>
	/// px and py hold the base local scale captured in Start after rescaling, and every restore
	/// animation returns to them.
	/// </summary>
	float px;
	float py;
	public int Tagging;
	/// <summary>
	/// Raised with this GameObject when a press and a release both land on this button.
	/// </summary>
	public event System.Action<GameObject> TouchDown_Click_Event;
	// Use this for initialization
	void Start ()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// The camera tagged HUDCamera is looked up only when none is assigned; Update needs a
		// camera for every raycast.
		if (cam == null) {
			cam = GameObject.FindGameObjectWithTag ("HUDCamera").GetComponent<Camera> ();
		}
		if (MultiresScale == true && MultiresPosition == true)
			makeMultiresolution (true, true);
		else if (MultiresPosition == true)
			makeMultiresolution (false, true); 
		else if (MultiresScale == true)
			makeMultiresolution (true, false);

		// Read after rescaling, so the pressed and released sizes are relative to the adjusted
		// scale.
		px = transform.localScale.x;
		py = transform.localScale.y;
		render = gameObject.GetComponent<SpriteRenderer> ();
	}
	
	public void SetActive (bool s)
	{
		isActive = s;
	}
	
	public bool GetActive ()
	{
		return isActive;
	}
	
	public void SetDisable (bool s)
	{
		disabled = s;
	}
	
	public bool isDisabled ()
	{
		return this.disabled;
	}
	
	/// <summary>
	/// Normal and Selected only swap the sprite and leave the scale unchanged.
	/// </summary>
	public void Normal ()
	{
		if (hasTexture)
			render.sprite = this.texture1;
	}
	// Buton Seçili Durumunda
	public void Selected ()
	{
		if (hasTexture)
			render.sprite = this.texture2;
	}
	// Update is called once per frame
	void Update ()
	{
		// Raycasts reach 100 units, so a collider farther than that from the HUD camera never
		// registers.
		if (isActive) {
			Ray ray = cam.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			Vector2 pos = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			// Mouse tıkladığında koşullar sağlanıyorsa
			if (Input.GetMouseButtonDown (0) && Physics.Raycast (ray, out hit, 100f) && hit.collider.transform == transform) {
				// Remembers the pressed transform so that later frames can check the pointer is
				// still over it.
				selected = transform;			
				isTouchDown = true;
				if (disabled == false) {
					if (hasTexture)
						render.sprite = this.texture2;
					// Shrinks toward the base scale minus the offsets over 0.4 s with an elastic
					// ease.
					iTween.ScaleTo (transform.gameObject,
                            iTween.Hash ("x", px - offsetX,
                            "y", py - offsetY,
                            "time", 0.4f,
                            "easetype", iTween.EaseType.easeOutElastic
                           ));
				}
			}
			// While the button is held and enabled, the pressed sprite and the shrink are
			// re-applied on each frame that the pointer is over the pressed transform; moving off
			// the button leaves the scale as it is.
			if (Input.GetMouseButton (0) && selected != null && disabled == false) {
				// Mouse basılı tutuluyor ve seçili butonun üzerine mouse geliyorsa
				if (Physics.Raycast (ray, out hit, 100f) && selected == hit.collider.transform) {
					// Daha önceden tıklanılıp halen basılı tutuluyorsa
					if (isTouchDown) {
						if (hasTexture)
							render.sprite = this.texture2;
						iTween.ScaleTo (transform.gameObject,
                            iTween.Hash ("x", px - offsetX,
                            "y", py - offsetY,
                            "time", 0.4f,
                            "easetype", iTween.EaseType.easeOutElastic
                           ));
					} else {
						iTween.ScaleTo (transform.gameObject,
                            iTween.Hash ("x", px,
                            "y", py,
                            "time", 0.4f,
                            "easetype", iTween.EaseType.easeOutElastic
                           ));
					}
				}
			} else if (Input.GetMouseButtonUp (0) && selected != null) {
				// Tıklanılan buton bırakıldığında
				if (isTouchDown) {
					isTouchDown = false;
					if (disabled == false) {
						// Returns to the base scale px, py.
						iTween.ScaleTo (transform.gameObject,
                            iTween.Hash ("x", px,
                            "y", py,
                            "time", 0.4f,
                            "easetype", iTween.EaseType.easeOutElastic
                           ));
					}
					if (hasTexture)
						render.sprite = this.texture1;
				}
				// Üzerine tıklanılan butonun mouse kaldırıldığı buton modunandan farklıysa, kabul edilmez.	
				if (Physics.Raycast (ray, out hit, 100f) && TouchDown_Click_Event != null && selected == hit.collider.transform) {
					// Fires only when the release raycast hits the pressed transform and a handler
					// is attached.
					this.TouchDown_Click_Event (transform.gameObject);
				}
				// Clears the press, so the hold branch does nothing until a new press.
				selected = null;
			}

		}
	}

	/// <summary>
	/// Builds a GUI-space rectangle centred on the button's screen position; y is flipped because
	/// GUI coordinates start at the top, and the sizes are passed through Utils.getX and
	/// Utils.getY.
	/// </summary>
	private Rect createRect ()
	{
		return new Rect (cam.WorldToScreenPoint (transform.position).x - Utils.getX (render.sprite.rect.width) / 2, Screen.height - cam.WorldToScreenPoint (transform.position).y - Utils.getY (render.sprite.rect.height) / 2, Utils.getX (render.sprite.textureRect.width), Utils.getY (render.sprite.textureRect.height));
	}
	
	
	/// <summary>
	/// Stretches the x scale, and optionally the x position, by the ratio of the current aspect to
	/// the default aspect. With the default 960x640 on a 1280x720 screen, an x scale of 1 becomes
	/// 640/960 × 1280/720 ≈ 1.185. The y scale and y position stay as they are.
	/// </summary>
	public void makeMultiresolution (bool MultiresScale, bool MultiresPosition)
	{
		float w = Screen.width;
		float h = Screen.height;
		float targetposx = transform.localScale.x;
		float targetposy = transform.localScale.y;
		float scalex = targetposx * DefaultScreenHeight / DefaultScreenWidth * w / h;
		float scaley = targetposy * DefaultScreenWidth / DefaultScreenHeight * w / h;

		if (MultiresScale == true)
			transform.localScale = new Vector3 (scalex, transform.localScale.y, transform.localScale.z);

		if (MultiresPosition == true) {
			targetposx = transform.localPosition.x;
			float targetx = targetposx * DefaultScreenHeight / DefaultScreenWidth * w / h;
			transform.localPosition = new Vector3 (targetx, transform.localPosition.y, transform.localPosition.z);
		}

	}


}
