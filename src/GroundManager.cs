/*
 * Builds an endless ground track along z: Start lays out amnTilesOnScreen tiles, and Update
 * appends a tile whenever the player gets close enough to spawnZ, the z where the next tile
 * starts. Below difficulty 31, each new tile also destroys the oldest, so the tile count stays the
 * same; from 31 on, only groundLastPrefabs tiles are added and none are removed. Each frame, level
 * is copied from GameManager.dificultLevel and chooses the prefab pool, and the three random
 * pickers share lastPrefabIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroundManager : MonoBehaviour {

	public GameObject[] groundPrefabsEasy;
	public GameObject[] groundPrefabsMedium;
	public GameObject[] groundPrefabs;
	public GameObject groundLastPrefabs;

	private Transform playerTransform;
	private float spawnZ;
	public float tileLength;
	public int amnTilesOnScreen;
	public float safeZone;
	private int lastPrefabIndex;

	/// <summary>
	/// Tiles in spawn order; RemoveTile takes from the front, so the oldest tile goes first.
	/// </summary>
	private List<GameObject> activeTiles;
	
	private GameManager gmScript;

	public float zPosition;
	public float yPosition;
	public int level;

	// Use this for initialization
	void Start () {
		gmScript = GetComponent<GameManager> ();

		activeTiles =  new List<GameObject> ();

		playerTransform = GameObject.FindGameObjectWithTag ("Player").transform;

		// The first two tiles pass index 0, so below level 31 they are always groundPrefabs[0];
		// the rest are random.
		for(int i=0; i < amnTilesOnScreen; i++){
			if(i<2){
				SpawnTile(0);
			}else{
			SpawnTile();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		level = gmScript.dificultLevel;
		if (gmScript.dificultLevel < 31) {
			// Example: tileLength 30, amnTilesOnScreen 5, safeZone 35 and spawnZ 150 spawn a tile
			// once the player passes z 35; spawnZ then becomes 180, so the next tile comes at z
			// 65.
			if (playerTransform.position.z - safeZone > (spawnZ - amnTilesOnScreen * tileLength)) {
				SpawnTile ();
				// SpawnTile has just appended a tile, so the list is not empty here.
				RemoveTile ();
			}
		} else {
			amnTilesOnScreen = 1;
			tileLength = 90;
			// The extra 70 lowers the threshold: with spawnZ 300 and safeZone s, a tile spawns
			// once z passes 140 + s.
			if (playerTransform.position.z - safeZone > (spawnZ - amnTilesOnScreen * tileLength)-70) {
				SpawnTile () ;
			}
		}
	}

	private void SpawnTile(int prefabsIndex = -1){
		GameObject go;

		// From level 31 on, every tile is the final tile.
		if (level >= 31) {
			go = Instantiate (groundLastPrefabs);
			go.transform.SetParent (transform);
			// x comes from zPosition, y is the prefab's own y shifted by yPosition, and the next
			// line adds spawnZ to the prefab's z.
			Vector3 objectPostion = new Vector3 (zPosition, go.transform.position.y + yPosition, go.transform.position.z);
			go.transform.position = objectPostion + Vector3.forward * spawnZ;
			spawnZ += tileLength;
			activeTiles.Add (go);
		} else {
		
			// Random tiles come from the pool of the level: easy, medium, then groundPrefabs.
			if (level <= 4) {
				if ( prefabsIndex == -1) {
					go = Instantiate (groundPrefabsEasy [RandomGroundIndexEasyLevel ()]);
				} else {
					go = Instantiate (groundPrefabs [prefabsIndex]);
					go.transform.SetParent (transform);
				}
				Vector3 objectPostion = new Vector3 (zPosition, go.transform.position.y + yPosition, go.transform.position.z);
				go.transform.position = objectPostion + Vector3.forward * spawnZ;
				spawnZ += tileLength;
				activeTiles.Add (go);
			}
			if (level >= 5 && level <= 9 ) {
				if ( prefabsIndex == -1) {
					go = Instantiate (groundPrefabsMedium [RandomGroundIndexMediumLevel()]);
				} else {
					go = Instantiate (groundPrefabs [prefabsIndex]);
					go.transform.SetParent (transform);
				}
				Vector3 objectPostion = new Vector3 (zPosition, go.transform.position.y + yPosition, go.transform.position.z);
				go.transform.position = objectPostion + Vector3.forward * spawnZ;
				spawnZ += tileLength;
				activeTiles.Add (go);
			}

			if (level >= 10) {
				if ( prefabsIndex == -1) {
					go = Instantiate (groundPrefabs [RandomGroundIndex()]);
				} else {
					go = Instantiate (groundPrefabs [prefabsIndex]);
					go.transform.SetParent (transform);
				}
				Vector3 objectPostion = new Vector3 (zPosition, go.transform.position.y + yPosition, go.transform.position.z);
				go.transform.position = objectPostion + Vector3.forward * spawnZ;
				spawnZ += tileLength;
				activeTiles.Add (go);
			}
		}

	}

	private void RemoveTile(){
		Destroy (activeTiles [0]);
		activeTiles.RemoveAt (0);
	}

	private int RandomGroundIndex(){
		if(groundPrefabs.Length <= 1)
			return 0;
		
		int randomIndex = lastPrefabIndex;
		// Redraws until the index differs from the previous pick, whichever pool that came from;
		// the length check above stops an endless loop on a one-item pool.
		while(randomIndex == lastPrefabIndex){
			randomIndex = Random.Range(0, groundPrefabs.Length);
		}
		lastPrefabIndex = randomIndex;
		return randomIndex;
	}

	private int RandomGroundIndexEasyLevel(){
		if(groundPrefabsEasy.Length <= 1)
			return 0;
		
		int randomIndex = lastPrefabIndex;
		while(randomIndex == lastPrefabIndex){
			randomIndex = Random.Range(0, groundPrefabsEasy.Length);
		}
		lastPrefabIndex = randomIndex;
		return randomIndex;
	}

	private int RandomGroundIndexMediumLevel(){
		if(groundPrefabsMedium.Length <= 1)
			return 0;
		
		int randomIndex = lastPrefabIndex;
		while(randomIndex == lastPrefabIndex){
			randomIndex = Random.Range(0, groundPrefabsMedium.Length);
		}
		lastPrefabIndex = randomIndex;
		return randomIndex;
	}
}
