/*
 * Walks an enemy around a closed loop of tiles named in movingLog, a colon-separated list of
 * GameObject names that logToArray turns into movingList. On each frame moveUpdate steps toward
 * the current tile's center, snaps onto it on arrival, and advances the index with wraparound. It
 * then starts UpdateRotation to face the next tile. The edit helpers change movingLog by name and
 * rebuild the list, OnDrawGizmos draws the loop, and sorting order follows the tile under a short
 * downward ray.
 */
using Array = UnityScript.Lang.Array;
using UnityEngine;
using System;

[Serializable]
public class enemyProp : MonoBehaviour
{
    /// <summary>
    /// Start and each edit helper rebuild this from movingLog, so movingLog is the stored form of
    /// the route.
    /// </summary>
    public Array movingList;

    public string movingLog;

    /// <summary>
    /// This is applied per frame with no deltaTime, so walking speed depends on frame rate.
    /// </summary>
    private float speed;

    private int targetTileNum;

    private rayCasting rc;

    private Animator anim;

    private int currentMovingOrder;

    private GameObject animObj;

    private GameObject shadowObj;

    private poolSystem pObjects;

    private BoxCollider2D collObj;

    public enemyProp()
    {
        speed = 0.01f;
        movingList = new Array();
        // Starts at index 1, heading to the second tile.
        currentMovingOrder = 1;
    }

    public virtual void Start()
    {
        animObj = transform.FindChild("enemyAni").gameObject;
        shadowObj = transform.FindChild("characterShadow").gameObject;
        collObj = (BoxCollider2D) transform.GetComponent("BoxCollider2D");
        anim = (Animator) animObj.GetComponent("Animator");
        rc = (rayCasting) transform.GetComponent("rayCasting");
        movingList = logToArray(movingLog);
        GameObject poolObject = GameObject.Find("Pool");
        pObjects = (poolSystem) poolObject.GetComponent("poolSystem");
        // Moves one step before the first Update. With fewer than two tiles, both this call and
        // Start return without moving.
        moveUpdate();
        if (movingList.length < 2)
        {
            return;
        }
        GameObject currentTileObject = (GameObject) movingList[currentMovingOrder];
        tileProperties tProp = (tileProperties)
            currentTileObject.GetComponent("tileProperties");
        StartCoroutine_Auto(UpdateRotation(tProp.getTileCenter()));
    }

    public virtual void Update()
    {
        moveUpdate();
        UpdateSortingLayer();
    }

    public virtual void moveUpdate()
    {
        if (movingList.length < 2)
        {
            return;
        }
        GameObject currentTileObject = (GameObject) movingList[currentMovingOrder];
        tileProperties tProp = (tileProperties)
            currentTileObject.GetComponent("tileProperties");
        // For example, if the enemy is 0.005 short of the center with speed 0.01, the step
        // overshoots by 0.005. That distance is under speed, so the enemy snaps to the center.
        Vector2 direction = tProp.getTileCenter() - (Vector2) transform.position;
        direction = direction.normalized;
        transform.position = transform.position + (Vector3) (speed * direction);
        float distance = Vector2.Distance(transform.position, tProp.getTileCenter());
        if (distance < speed)
        {
            transform.position = tProp.getTileCenter();
            currentMovingOrder++;
            // With 4 tiles, index 3 advances to 4 and wraps to 0, which closes the loop.
            if (currentMovingOrder >= movingList.length)
            {
                currentMovingOrder = 0;
            }
            currentTileObject = (GameObject) movingList[currentMovingOrder];
            tProp = (tileProperties) currentTileObject.GetComponent("tileProperties");
            StartCoroutine_Auto(UpdateRotation(tProp.getTileCenter()));
        }
    }

    public virtual void Die()
    {
        // Takes a particle object from the pool and places it at the enemy with a high sorting
        // order. The enemy is then deactivated, not destroyed.
        GameObject newObj = pObjects.getPoolObject("EnemyParticles");
        newObj.SetActive(true);
        newObj.transform.position = transform.position;
        newObj.renderer.sortingOrder = 30000;
        gameObject.SetActive(false);
    }

    public virtual void UpdateSortingLayer()
    {
        Vector2 dir = -Vector2.up;
        // The ray starts below the enemy by the collider's x size plus 0.1 and reaches 0.1 further
        // down, on the layers in the given mask.
        float len = collObj.size.x + 0.1f;
        var pos = (Vector2) (transform.position + (Vector3) (len * dir));
        var hit = rc.newRayCast(pos, dir, 0.1f, 256);
        if (hit.collider != null)
        {
            animObj.renderer.sortingOrder =
                hit.collider.gameObject.renderer.sortingOrder + 2;
            // The enemy is drawn two above the tile that was hit, and its shadow one above the
            // tile, so the shadow sits between them.
            shadowObj.renderer.sortingOrder = animObj.renderer.sortingOrder - 1;
        }
    }

    public virtual GameObject GetCurrentTile()
    {
        Vector2 dir = -Vector2.up;
        var pos = (Vector2) transform.position;
        // Uses the same ray but starts at the enemy's own position, and returns null when no tile
        // is hit.
        var hit = rc.newRayCast(pos, dir, 0.1f, 256);
        if (hit.collider != null)
        {
            return hit.collider.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Picks the animator direction from the larger axis of the vector to the target. For example,
    /// (0.2,-1) is vertical with y below 0, giving direction 2. (-1,0.3) is horizontal, giving
    /// direction 0 and flipping localScale.x to -1. Equal x and y sizes change nothing.
    /// </summary>
    public virtual System.Collections.IEnumerator UpdateRotation(Vector2 targetPos)
    {
        Vector2 dist = targetPos - (Vector2) transform.position;
        if (Mathf.Abs(dist.x) < Mathf.Abs(dist.y))
        {
            if (dist.y < 0)
            {
                anim.SetInteger("direction", 2);
                yield return new WaitForSeconds(0);
            }
            else
            {
                anim.SetInteger("direction", 1);
                yield return new WaitForSeconds(0);
            }
            // This runs after the yield, on a later frame, and undoes any left-facing flip for
            // vertical movement.
            Vector3 localScale = transform.localScale;
            localScale.x = 1;
            transform.localScale = localScale;
        }
        else
        {
            if (Mathf.Abs(dist.x) > Mathf.Abs(dist.y))
            {
                anim.SetInteger("direction", 0);
                if (dist.x < 0)
                {
                    Vector3 localScale = transform.localScale;
                    localScale.x = -1;
                    transform.localScale = localScale;
                    yield return new WaitForSeconds(0);
                }
                else
                {
                    if (dist.x > 0)
                    {
                        Vector3 localScale = transform.localScale;
                        localScale.x = 1;
                        transform.localScale = localScale;
                        yield return new WaitForSeconds(0);
                    }
                }
            }
        }
    }

    public virtual void AddObjectMoveList(GameObject obj)
    {
        // Appends ":" + name; an empty log takes the name alone.
        movingLog = string.IsNullOrEmpty(movingLog) ? obj.name : movingLog + ":" + obj.name;
    }

    public virtual void RemoveObjectMoveList(GameObject obj)
    {
        movingList = logToArray(movingLog);
        for (int i = 0; i < movingList.length; i++)
        {
            GameObject currentObj = (GameObject) movingList[i];
            if (currentObj.name == obj.name)
            {
                movingList.RemoveAt(i);
                // Stepping back rechecks index i, which now holds the element that shifted down,
                // so every entry with that name is removed.
                i--;
            }
        }
        movingLog = arrayToLog(movingList);
    }

    public virtual void clearMoveList()
    {
        movingList = logToArray(movingLog);
        // Keeps only the first tile of the route.
        movingList = new Array(new object[] { movingList[0] });
        movingLog = arrayToLog(movingList);
    }

    public virtual void updateGuideLines()
    {
        movingList = logToArray(movingLog);
        if (movingList.length > 1)
        {
            GameObject firsObj = null;
            GameObject secObj = null;
            Vector2 first = default(Vector2);
            Vector2 second = default(Vector2);
            // Draws each consecutive pair, then the closing segment from the last tile back to the
            // first, matching the wraparound in moveUpdate.
            for (int i = 1; i < movingList.length; i++)
            {
                firsObj = (GameObject) movingList[i - 1];
                secObj = (GameObject) movingList[i];
                first = firsObj.transform.position;
                second = secObj.transform.position;
                Gizmos.color = Color.red;
                Gizmos.DrawLine(first, second);
            }
            firsObj = (GameObject) movingList[movingList.length - 1];
            secObj = (GameObject) movingList[0];
            first = firsObj.transform.position;
            second = secObj.transform.position;
            Gizmos.DrawLine(first, second);
        }
    }

    public virtual void OnDrawGizmos()
    {
        updateGuideLines();
    }

    public virtual Array logToArray(string log)
    {
        // Names are kept in walk order, and any name that GameObject.Find cannot resolve becomes a
        // null entry.
        Array logArray = log.Split(':');
        var newArray = new Array();
        for (int i = 0; i < logArray.length; i++)
        {
            newArray.push(GameObject.Find((string) logArray[i]));
        }
        return newArray;
    }

    public virtual string arrayToLog(Array arr)
    {
        var itemNames = new Array();
        for (int i = 0; i < arr.length; i++)
        {
            GameObject currentObj = (GameObject) arr[i];
            itemNames.push(currentObj.name);
        }
        // This is the inverse of logToArray: names joined with colons in list order.
        return itemNames.join(":");
    }

    public virtual void Main()
    {
    }
}
