/*
 * Scatters the child pieces when enabled. Each child Rigidbody2D is pushed away from a point one
 * unit below the parent, randomly shifted sideways, and given a random centre of mass. While alpha
 * is below 1, Update sets every child sprite to white at that alpha.
 */
using UnityEngine;

public class MMPlayerExplosion : MonoBehaviour
{	
	public float speed;
	int children;
	public float radius = 10.0F;
	public float power = 250.0F;
	public float alpha = 1f;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnEnable(){
		SetInit();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
			if(alpha<1){
				for (int i=transform.childCount,j=0;j<i;j++){
					SpriteRenderer spriteRenderer = transform.GetChild(j).GetComponent<SpriteRenderer>();
					spriteRenderer.color = new Color(1f,1f,1f,alpha);
				}
			}
	}
	
	public void AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition, float expRadius)
	{
		var dir = (body.transform.position - expPosition);
		// Linear falloff clamped at 0: a distance of 1 with radius 10 gives 0.9, so power 250
		// becomes 225.
		float calc = 1 - (dir.magnitude / expRadius);
		if (calc <= 0) {
			calc = 0;
		}

		body.AddForce (dir.normalized * expForce * calc);
	}
	
	public void SetInit(){
		children = transform.childCount;
		for (int j=0;j<children;j++){
			Rigidbody2D body = transform.GetChild(j).GetComponent<Rigidbody2D>();
			// Integer Random.Range excludes its maximum, so the second factor is -1, 0 or 1.
			float tempPlus =  UnityEngine.Random.Range(0.5f,1f) * UnityEngine.Random.Range(-1,2);
			AddExplosionForce(body, power, transform.position - new Vector3(tempPlus,1,0), radius);
			body.centerOfMass = new Vector2(UnityEngine.Random.Range(-0.25f,0.25f),UnityEngine.Random.Range(-0.25f,0.25f));
		}
	}
	
	
	

	public void SetDestroyBody(){
		Destroy(gameObject);
	}
}
