/*
 * Places level objects on this tile. Each Set method loads a prefab from Resources, puts it at
 * getTileCenter (some with a small vertical offset) and sorts it above this tile's renderer. The
 * player, exit and trap button are single objects found by name and moved when they already exist,
 * while walls, wooden boxes and enemies are created anew on each call. Traps, teleports and stars
 * are parented under container objects created on demand. Placed walls, boxes, traps, teleports,
 * stars and new trap buttons are linked back to this tile through addProductInfo.
 */
using System;
using UnityEngine;

[Serializable]
public class tileProperties : MonoBehaviour
{
	private int selectedTeleportIndex;
	private int doorRotMode;
	
	virtual public void Start()
	{
	}
	
	virtual public void Update()
	{
	}
	
	/// <summary>
	/// A new player is named Player so that later calls find and move it. Its animation goes two
	/// orders above the tile and its shadow one below that, so a tile at 10 gives 12 and 11. A
	/// player that already exists keeps its old sorting orders.
	/// </summary>
	virtual public void SetPlayerTile()
	{
		GameObject player = GameObject.Find("Player");
		if (player != null)
		{
			player.transform.position = getTileCenter();
		}
		else
		{
			player = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Player"), transform.position, Quaternion.identity);
			player.transform.position = getTileCenter();
			player.name = "Player";
			GameObject ani = player.transform.FindChild("playerAni").gameObject;
			GameObject shadow = player.transform.FindChild("characterShadow").gameObject;
			ani.renderer.sortingOrder = renderer.sortingOrder + 2;
			shadow.renderer.sortingOrder = ani.renderer.sortingOrder - 1;
		}
	}
	
	virtual public void SetWallTile()
	{
		GameObject wall = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Wall"), transform.position, Quaternion.identity);
		wall.transform.position = getTileCenter();
		Vector3 position = wall.transform.position;
		// Lifts the wall 0.018 units above the tile center; the wooden box uses the same offset.
		position.y += 0.018f;
		wall.transform.position = position;
		wall.renderer.sortingOrder = renderer.sortingOrder + 1;
		addProductInfo(wall, "Wall");
	}
	
	virtual public void SetWoodenBoxTile()
	{
		GameObject box = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("WoodenBox"), transform.position, Quaternion.identity);
		box.transform.position = getTileCenter();
		Vector3 position = box.transform.position;
		position.y += 0.018f;
		box.transform.position = position;
		box.renderer.sortingOrder = renderer.sortingOrder + 1;
		addProductInfo(box, "WoodenBox");
	}
	
	virtual public void SetExitHomeTile()
	{
		GameObject home = GameObject.Find("ExitHome");
		Vector2 vector = getTileCenter();
		// The exit sits at the top edge of this tile's sprite bounds rather than at the center
		// height.
		vector.y = renderer.bounds.max.y;
		if (home != null)
		{
			home.transform.position = vector;
		}
		else
		{
			home = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("ExitHome"), vector, Quaternion.identity);
			home.name = "ExitHome";
			home.transform.position = vector;
		}
	}
	
	virtual public void SetEnemy01Tile()
	{
		GameObject enemy = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Enemy01"), transform.position, Quaternion.identity);
		enemy.transform.position = getTileCenter();
		enemy.name = "Enemy01";
		enemyProp prop = (enemyProp)enemy.GetComponent("enemyProp");
		// The enemy records the name of the tile it was placed on.
		prop.movingLog = gameObject.name;
		GameObject ani = enemy.transform.FindChild("enemyAni").gameObject;
		GameObject shadow = enemy.transform.FindChild("characterShadow").gameObject;
		ani.renderer.sortingOrder = renderer.sortingOrder + 2;
		shadow.renderer.sortingOrder = ani.renderer.sortingOrder - 1;
	}
	
	virtual public void SetTrapTile()
	{
		// The trap container is created on first use and collects every trap placed after that.
		GameObject allFolder = GameObject.Find("AllTraps");
		if (allFolder == null)
		{
			allFolder = new GameObject();
			allFolder.name = "AllTraps";
		}
		GameObject trapTile = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("TrapTile"), transform.position, Quaternion.identity);
		trapTile.transform.position = getTileCenter();
		Vector3 position = trapTile.transform.position;
		position.y += 0.068f;
		trapTile.transform.position = position;
		trapTile.transform.parent = allFolder.transform;
		trapTile.renderer.sortingOrder = renderer.sortingOrder + 1;
		addProductInfo(trapTile, "TrapTile");
	}
	
	virtual public void SetTrapButtonTile()
	{
		// Only one trap button exists, so an existing one is moved and re-sorted rather than
		// duplicated.
		GameObject button = GameObject.Find("TrapButtonTile");
		if (button != null)
		{
			button.transform.position = getTileCenter();
			button.renderer.sortingOrder = renderer.sortingOrder + 1;
		}
		else
		{
			button = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("TrapButtonTile"), transform.position, Quaternion.identity);
			button.transform.position = getTileCenter();
			button.name = "TrapButtonTile";
			button.renderer.sortingOrder = renderer.sortingOrder + 1;
			addProductInfo(button, "TrapButtonTile");
		}
	}
	
	virtual public void SetTeleportTile()
	{
		GameObject allFolder = GameObject.Find("AllTeleports");
		if (allFolder == null)
		{
			allFolder = new GameObject();
			allFolder.name = "AllTeleports";
		}
		// With two or more teleports already present, all of them are destroyed before the new one
		// is added. Children are first gathered into an array so none are destroyed while the
		// transform is being enumerated. DestroyImmediate empties the folder at once, so the next
		// name is Teleport1.
		if (allFolder.transform.childCount > 1)
		{
			UnityScript.Lang.Array array = new UnityScript.Lang.Array();
			foreach (Transform t in allFolder.transform)
			{
				array.push(t.gameObject);
			}
			for (int index = 0; index < array.length; index++)
			{
				GameObject obj = (GameObject)array[index];
				UnityEngine.Object.DestroyImmediate(obj, true);
			}
		}
		GameObject newItem = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Teleport"), transform.position, Quaternion.identity);
		// The number comes from the child count before parenting: an empty folder gives Teleport1
		// and one child gives Teleport2.
		newItem.name = "Teleport" + (allFolder.transform.childCount + 1);
		newItem.transform.parent = allFolder.transform;
		newItem.transform.position = getTileCenter();
		Vector3 position = newItem.transform.position;
		position.y -= 0.033537f;
		newItem.transform.position = position;
		newItem.renderer.sortingOrder = renderer.sortingOrder + 1;
		addProductInfo(newItem, "Teleport");
	}
	
	virtual public void SetStarTile()
	{
		GameObject allFolder = GameObject.Find("AllStars");
		if (allFolder == null)
		{
			allFolder = new GameObject();
			allFolder.name = "AllStars";
		}
		// Clears like the teleports but allows three stars, so a fourth call removes all three and
		// places a new Star1.
		if (allFolder.transform.childCount > 2)
		{
			UnityScript.Lang.Array array = new UnityScript.Lang.Array();
			foreach (Transform t in allFolder.transform)
			{
				array.push(t.gameObject);
			}
			for (int index = 0; index < array.length; index++)
			{
				GameObject obj = (GameObject)array[index];
				UnityEngine.Object.DestroyImmediate(obj, true);
			}
		}
		GameObject newItem = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Star"), transform.position, Quaternion.identity);
		newItem.name = "Star" + (allFolder.transform.childCount + 1);
		newItem.transform.parent = allFolder.transform;
		newItem.transform.position = getTileCenter();
		Vector3 position = newItem.transform.position;
		position.y -= 0.033537f;
		newItem.transform.position = position;
		// The star draws over its light, the light over its shadow, and all three sit above the
		// tile.
		newItem.transform.FindChild("star").gameObject.renderer.sortingOrder = renderer.sortingOrder + 3;
		newItem.transform.FindChild("star_light").gameObject.renderer.sortingOrder = renderer.sortingOrder + 2;
		newItem.transform.FindChild("characterShadow").gameObject.renderer.sortingOrder = renderer.sortingOrder + 1;
		addProductInfo(newItem, "Star");
	}
	
	virtual public Vector2 getTileCenter()
	{
		Vector2 vector = transform.position;
		// The center is the tile's position raised by 0.035 units; the Vector2 drops z.
		vector.y = vector.y + 0.035f;
		return vector;
	}
	
	virtual public void addProductInfo(GameObject obj, string name)
	{
		// Reuses a productInfo the prefab may already carry, then links the item to this tile and
		// stores its prefab name.
		productInfo prop = (productInfo)obj.GetComponent("productInfo");
		if (prop == null)
		{
			prop = (productInfo)obj.AddComponent("productInfo");
		}
		prop.tile = gameObject;
		prop.originalName = name;
	}
	
	virtual public void Main()
	{
	}
}
