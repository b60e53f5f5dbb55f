using UnityEngine;

public class EnemyBulletController : MonoBehaviour 
{
	public Material SolidColour;
	
	public float rotSpeed = 180f;
	public float moveSpeed = 6f;

	private GameObject outerLine;
	private GameObject whiteFill;
	
	private GameController gameController;
	
	void Awake () 
	{
		//Triangle = 3 - See Top of GameController.cs for layers
		createPolygons();
	}

	//Always moves forwards
	void Update ()
	{
		transform.position += transform.up * moveSpeed * Time.deltaTime;
	}

	//Store game controller in enmenyBullet
	public void passGameController(GameController gc)
	{
		gameController = gc;
	}

	private void createPolygons()
	{
		// Always a triangle; the 0.1 gap between 0.45 and 0.35 radii forms the visible border.
		RegularPolygonCreator borderCreator = new RegularPolygonCreator("OuterBorder", 3, 0.45f, SolidColour, Color.black);
		outerLine = borderCreator.gameObject;
		RegularPolygonCreator whiteCreator =new RegularPolygonCreator("WhiteFill", 3, 0.35f, SolidColour, Color.white);
		whiteFill = whiteCreator.gameObject;
		outerLine.transform.SetParent(transform);
		whiteFill.transform.SetParent(transform);
		outerLine.transform.localPosition = Vector3.zero;
		whiteFill.transform.localPosition = Vector3.zero;
		outerLine.transform.localPosition += Vector3.forward * 0.01f;

		Vector2[] newPoints = new Vector2[borderCreator.vertices.Length - 1];
		for (int i = 0; i < newPoints.Length; i++)
		{
			newPoints[i] = new Vector2(borderCreator.vertices[i+1].x, borderCreator.vertices[i +1].y);
		}
		PolygonCollider2D coll = (PolygonCollider2D)GetComponent(typeof(PolygonCollider2D));
		coll.SetPath(0, newPoints);
	}

	//Set 2D Collider Trigger for when bullet collides with player bullet 
	//or central plant
	void OnTriggerEnter2D(Collider2D col)
	{
		// Any trigger destroys the bullet, but only layer 8, the planet, takes damage, by 5.
		if(col.gameObject.layer == 8)
		{
			// Requires passGameController to have run first, or gameController is null here.
			gameController.centralPlanetHit(5);
		}
		Destroy(gameObject);
	}
}
