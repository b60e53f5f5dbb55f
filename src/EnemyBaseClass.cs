using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBaseClass : MonoBehaviour
{
	public Material SolidColour;
	public Material InvertColour;
	public GameObject bulletPrefab;

	public GameObject[] particleSystems;

	protected float sineModifier;
	protected float orbitModifier;
	protected float shootModifier;

	protected GameController gameController;

	protected float approachAngle;
	protected float moveSpeed;

	protected float redAmount;
	protected float greenAmount;
	protected float blueAmount;

	public float colourPickUpModifier = 0.5f;

	protected int layer = -1;

	protected GameObject outerLine;
	protected GameObject whiteFill;
	protected RegularPolygonCreator polyGenerator;
	protected bool enemyReady;
	protected Material line;
	protected Material fill;

	protected float sineTime;

	protected float direction = 1;

	protected float probabilityOfNextShot;
	protected float minTimeToNextShot = 0.5f;

	protected bool changedColour;
	
	//Set up initial enemy:
	//GameController sent through for some calls
	//Launch angle towards planet
	//Initial distance from (0, 0, 0)
	//Launch speed
	//Behaviour modifier per layer: shooting, sine movement, orbit movement
	public void startEnemy(GameController gc, float approachAngle, float initDistance = 45f, float moveSpeed = 4f, float modifier = 2f)
	{
		gameController = gc;

		//Workout polygon based on layer 
		//See Top of GameController.cs... Triangle = 3, Square = 4 etc...
		createPolygons(layer + 3);

		this.moveSpeed = moveSpeed;
		this.approachAngle = approachAngle;

		// The rotation of -approachAngle + 180 points transform.up at the origin, so forward
		// movement heads straight for the planet.
		transform.rotation = Quaternion.Euler(0, 0, -approachAngle + 180f);
		// Angle is measured clockwise from +Y: 0 degrees at distance 45 gives (0, 45), 90 degrees
		// gives (45, 0).
		transform.position = new Vector3(Mathf.Sin(approachAngle*Mathf.Deg2Rad)*initDistance, Mathf.Cos(approachAngle*Mathf.Deg2Rad)*initDistance, 0);

		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			direction = 1;
		}
		else
		{
			direction = -1;
		}
		
		//Set modifier for specific layer
		if (layer == GameController.TRILAYER)
		{
			// Divided by 2000 because it accumulates a per-second probability; the default 2 adds
			// 0.001 per second before red is added.
			shootModifier = modifier / 2000.0f;
		}
		else if (layer == GameController.SQUARELAYER)
		{
			sineModifier = modifier;
		}
		else if (layer == GameController.PENTLAYER)
		{
			orbitModifier = modifier;
		}

		//Fade in enemy
		StartCoroutine(fadeInEnemy());
	}

	//Remove enemy component
	public void enemyHit()
	{
		Destroy(this);
	}

	//Convert colour picked up into RGB to be used in movement
	protected void checkForColours()
	{
		// Samples one unit ahead along transform.up, the direction of travel, so colour is read
		// just before the enemy reaches it.
		Vector3 colourPickUpPos = transform.position + transform.up*1f;
		float[] colourValueAtLoc = gameController.getColourAtScreenLoc(colourPickUpPos.x, colourPickUpPos.y);
		// Amounts only ever grow; at modifier 0.5 a full channel adds 0.5 per second of exposure.
		redAmount 	+= colourValueAtLoc[0]*Time.deltaTime*colourPickUpModifier;
		greenAmount	+= colourValueAtLoc[1]*Time.deltaTime*colourPickUpModifier;
		blueAmount	+= colourValueAtLoc[2]*Time.deltaTime*colourPickUpModifier;

		if (!changedColour && redAmount + greenAmount + blueAmount > 0)
		{
			StartCoroutine(changeBorder());
		}
	}

	//Outline turns white when colour is picked up
	private IEnumerator changeBorder(float speed = 2f)
	{
		changedColour = true;
		float colour = 0f;
		while(colour < 1f)
		{
			colour += Time.deltaTime*speed;
			colour = Mathf.Min(1f, colour);
			line.color = new Color(colour, colour, colour);
			yield return null;
		}
	}
	
	//Update movement
	protected void updateEnemyLocation()
	{
		// A zero deltaTime (paused) skips all steps, so no colour is gathered and no shot chance
		// accumulates while paused.
		if (gameController != null && gameController.GameActive && enemyReady && Time.deltaTime > 0)
		{
			checkForColours();
			updateForwardMovement();
			updateSineMovement();
			updateOrbitMovement();
			updateShooting();
			gameController.createCircleAtWorldLoc(transform.position.x, transform.position.y, layer, 10);
		}
	}

	//Always move forwards
	protected void updateForwardMovement()
	{
		transform.position += transform.up * moveSpeed * Time.deltaTime;
	}

	//Behaviour of sine modifier per layer (uses sin to alter approach angle per frame)
	protected void updateSineMovement()
	{
		sineTime += Time.deltaTime*3.0f;
		// Green raises the weave amplitude by 20 degrees per second per unit, on top of the
		// layer's sineModifier.
		approachAngle += Mathf.Sin(sineTime)*(sineModifier + greenAmount*20.0f) * Time.deltaTime;
		
		// Radius is kept and only the angle changes, so weaving never moves the enemy toward or
		// away from the planet.
		float dist = transform.position.magnitude;
		transform.rotation = Quaternion.Euler(0, 0, -approachAngle + 180f);
		transform.position = new Vector3(Mathf.Sin(approachAngle*Mathf.Deg2Rad)*dist, Mathf.Cos(approachAngle*Mathf.Deg2Rad)*dist, 0);
	}

	//Behaviour of orbit modifier per layer (continuously add to approach angle to enemy rotates around planet)
	protected void updateOrbitMovement()
	{
		// direction is fixed at start to +1 or -1, so each enemy orbits one way for its whole
		// life.
		approachAngle += (orbitModifier + blueAmount*30.0f)*Time.deltaTime*direction;
		float dist = transform.position.magnitude;
		transform.rotation = Quaternion.Euler(0, 0, -approachAngle + 180f);
		transform.position = new Vector3(Mathf.Sin(approachAngle*Mathf.Deg2Rad)*dist, Mathf.Cos(approachAngle*Mathf.Deg2Rad)*dist, 0);
	}

	//Add to shot count per frame (started startEnemy(); layer == GameController.TRILAYER)
	protected void updateShooting()
	{
		//Keep track of probability of next shot
		//Minumum shot time stop enemies firing constantly
		probabilityOfNextShot += (shootModifier + redAmount*0.02f) * Time.deltaTime;
		minTimeToNextShot -= Time.deltaTime;

		// Both conditions are needed: the 0.5 s cooldown caps fire rate even once probability
		// exceeds 1.
		if(minTimeToNextShot < 0 && UnityEngine.Random.Range(0f, 1.0f) < probabilityOfNextShot)
		{
			minTimeToNextShot = 0.5f;
			probabilityOfNextShot = 0f;
			GameObject bullet = GameObject.Instantiate(bulletPrefab, transform.position, Quaternion.identity);
			// Uses the same angle formula as the enemy, so the bullet fires towards the planet.
			bullet.transform.rotation = Quaternion.Euler(0f, 0f, -approachAngle + 180f);
			bullet.GetComponent<EnemyBulletController>().passGameController(gameController);
			gameController.enemyFired();
		}
	}

	//Fade in enemy
	private IEnumerator fadeInEnemy(float speedModifier = 1f)
	{
		float alpha = 0f;
		while(alpha < 1f)
		{
			line.color = new Color(line.color.r, line.color.g, line.color.b, alpha);
			fill.color = new Color(fill.color.r, fill.color.g, fill.color.b, alpha);
			yield return null;
			// Alpha is raised after the yield, so the first frame draws fully transparent; with
			// speed 1 the fade takes about one second.
			alpha += Time.deltaTime*speedModifier;
		}
		line.color = new Color(line.color.r, line.color.g, line.color.b, 1f);
		fill.color = new Color(fill.color.r, fill.color.g, fill.color.b, 1f);
		// Until this is set, movement, shooting and trigger handling are all ignored.
		enemyReady = true;
	}

	//Create two polygons for outline and fill for each enemy to show in world
	//Also set the collider points from the outline vertices
	//Uses RegularPolygonCreator
	protected void createPolygons(int numSides)
	{
		polyGenerator = new RegularPolygonCreator("OuterBorder", numSides, 1.1f, SolidColour, Color.black);
		outerLine = polyGenerator.gameObject;
		RegularPolygonCreator whiteCreator =new RegularPolygonCreator("WhiteFill", numSides, 0.9f, SolidColour, Color.white);
		whiteFill = whiteCreator.gameObject;
		line = outerLine.GetComponent<MeshRenderer>().material;
		fill = whiteFill.GetComponent<MeshRenderer>().material;
		line.color = new Color(line.color.r, line.color.g, line.color.b, 0);
		fill.color = new Color(fill.color.r, fill.color.g, fill.color.b, 0);
		outerLine.transform.SetParent(transform);
		whiteFill.transform.SetParent(transform);
		outerLine.transform.localPosition = Vector3.zero;
		whiteFill.transform.localPosition = Vector3.zero;
		// Pushes the black border slightly behind the white fill so the fill draws on top and only
		// the rim shows.
		outerLine.transform.localPosition += Vector3.forward * 0.01f;

		// Vertex 0 is skipped, so the collider path uses vertices 1 onward as the outline.
		Vector2[] newPoints = new Vector2[polyGenerator.vertices.Length - 1];
		for (int i = 0; i < newPoints.Length; i++)
		{
			newPoints[i] = new Vector2(polyGenerator.vertices[i+1].x, polyGenerator.vertices[i +1].y);
		}
		PolygonCollider2D coll = (PolygonCollider2D)GetComponent(typeof(PolygonCollider2D));
		coll.SetPath(0, newPoints);
	}

	//Define what enemies do on 2D Collider Trigger Events
	void OnTriggerEnter2D(Collider2D col)
	{
		if(enemyReady)
		{
			//Check if central planet to inflict damage
			if(col.gameObject.layer == 8)
			{
				//Do damage
				gameController.centralPlanetHit(20);
			}
			//Check if player bullet
			else if(col.gameObject.layer == 10)
			{
				//Destroy bullet
				Destroy(col.gameObject);
			}

			// Runs for any trigger once ready, not only the planet or a player bullet; byBullet is
			// true only for layer 10.
			destroyEnemy( col.gameObject.layer == 10);
		}
	}

	//Destroy enemy
	public void destroyEnemy(bool byBullet)
	{
		gameController.enemyDestroyedAt(transform.position, layer, byBullet);
		// particleSystems must hold an entry for every layer value used.
		GameObject.Instantiate(particleSystems[layer], transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
