using UnityEngine;

public class FadeObjectInOut : MonoBehaviour {

	public float alpha = 1.0f;
	private float previousAlpha = 1.0f;
	private Color[] colors;
	private Renderer[] rendererObjects;
	
	// Use this for initialization
	void Start () {
		// Renderers on inactive children, or added after Start, are never faded. colors stays
		// index-matched to this array.
		rendererObjects = GetComponentsInChildren<Renderer>();
		colors = new Color[rendererObjects.Length];

		//store original colors
		for(int i = 0; i < rendererObjects.Length; i++) {
			colors[i] = rendererObjects[i].material.color;
		}

		SetAlpha();
		previousAlpha = alpha;
	}
	
	// Update is called once per frame
	void Update () {
		// Exact comparison is enough, because SetAlpha reruns only on frames where the field was
		// changed.
		if(alpha != previousAlpha) {
			SetAlpha();
			previousAlpha = alpha;
		}
	}
	
	private void SetAlpha() {
		
		//if some transparancy is applied, first turn on all renderers, so material is applied prior to changing it.
		if(alpha > 0.0001f) {
			for(int i = 0; i < rendererObjects.Length; i++) {
				rendererObjects[i].enabled = true;
			}
		}
		
		//for all renderers in a fade in/out, set the alpha component of the color (note: the standard transparancy shader will only work with alphas less than the original alpha, so for object X with alpha 0.5, setting alpha to 1.0 will not make it appear any more bold.
		for(int i = 0; i < rendererObjects.Length; i++) {
			Color currentcolor;
			
			//if we tracked the colors on start, compare to that. otherwise, retrieve the color from material and use that as fallback
			currentcolor = (colors != null ? colors[i] : rendererObjects[i].material.color);
			// Alpha can only lower the stored original. An original of 0.5 with alpha 0.8 stays
			// 0.5, and with alpha 0.3 becomes 0.3.
			currentcolor.a = Mathf.Min(currentcolor.a, alpha);
			currentcolor.a = Mathf.Clamp(currentcolor.a, 0.0f, 1.0f);
			rendererObjects[i].material.SetColor("_Color", currentcolor);
		}
		
		//if alpha is fully transparant, turn off all child renderers. This is more efficient than floating around in invisibility.
		if(alpha < 0.0001f) {
			for(int i = 0; i < rendererObjects.Length; i++) {
				rendererObjects[i].enabled = false;
			}
		}
	}
}
