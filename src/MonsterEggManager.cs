using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Singleton that picks a random egg monster for a floor from BookMonsterManager data, caching the
/// candidate list per floor.
/// </summary>
public class MonsterEggManager {

	private static MonsterEggManager instance;

	private List<BookMonster> bookMonstersInOrder;
	private Dictionary<int, List<BookMonster>> bookMonstersInFloor;

	private MonsterEggManager()
	{
		bookMonstersInFloor = new Dictionary<int, List<BookMonster>>();

		bookMonstersInOrder = new List<BookMonster>();
		Dictionary<int, BookMonster> bookMonsters = BookMonsterManager.GetInstance().GetBookMonsters();

		// ディクショナリーはソートできないので配列に変換する
		bookMonstersInOrder = new List<BookMonster> (bookMonsters.Values);
		// 同じだと抽選の順番が分からなくなるのでソート
		bookMonstersInOrder.Sort (CompareByMin);
	}
		
	public static MonsterEggManager GetInstance()
	{
		if(instance == null){
			
			instance = new MonsterEggManager(); 
		}
		return instance;
	}

	/// <summary>
	/// Gets the egg.
	/// </summary>
	/// <returns>The egg.</returns>
	/// <param name="floor">Floor.</param>
	public BookMonster GetEgg(int floor)
	{

		// Candidates for a floor are gathered once and then reused, so later changes to book
		// monster data are not seen.
		if (!bookMonstersInFloor.ContainsKey(floor))
		{
			List<BookMonster> bookMonsters = InitBookMonstersInFloor (floor);
			bookMonstersInFloor.Add (floor, bookMonsters);
		}

		return GetItemRandomly(floor);
	}

	/// <summary>
	/// この階に出現するモンスターを集める
	/// </summary>
	/// <returns>The book mosters in floor.</returns>
	/// <param name="floor">Floor.</param>
	private List<BookMonster> InitBookMonstersInFloor(int floor) {

		List<BookMonster> list = new List<BookMonster>();

		bool isFound = false;

		// Relies on the list being sorted by min: the scan stops after a match at the first monster
		// whose min is above the floor, since no later one can cover it.
		foreach (BookMonster bm in bookMonstersInOrder)
		{
			// この階にある
			if (bm.min <= floor && floor <= bm.max) {

				isFound = true;

				list.Add (bm);

			} 
			else 
			{
				if (isFound && bm.min > floor) {
					break;
				}
			}
		}

		return list;
	}

	/// <summary>
	/// Gets the item randomly.
	/// </summary>
	/// <returns>The item randomly.</returns>
	private BookMonster GetItemRandomly(int floor)
	{

		List<BookMonster> list = bookMonstersInFloor [floor];

		// リストをシャッフル
		Shuffle (list);

		// Roll in 0..9999; ratio is scaled by 100, so a ratio of 25 becomes 2500 and wins when the
		// roll is below 2500. Each candidate is tested against the same roll, and null is returned
		// when none wins.
		int rand = UnityEngine.Random.Range(0, 10000);
		foreach (BookMonster bm in list)
		{
			double ratio = bm.ratio * 100d;
            if (ratio > rand)
			{
				return bm;
			}
		}

		// なにもなかった
		return null;

	}

	/// <summary>
	/// BookMonsterのminで比較
	/// </summary>
	/// <returns>The difference of min.</returns>
	private static int CompareByMin(BookMonster a, BookMonster b)
	{
		// Subtraction compare; mins are expected to be small enough not to overflow.
		return a.min - b.min;
	}

	/// <summary>
	/// シャッフル
	/// </summary>
	private void Shuffle(List<BookMonster> list)
	{
		
		// 各要素を入れ替える
		for (int i = 0; i < list.Count; i++)
		{
			// Swaps each slot with itself or a later one; the list is shuffled in place and the
			// cached order changes on every draw.
			var temp = list[i];

			var randomIndex = UnityEngine.Random.Range(i, list.Count);
			list[i] = list[randomIndex];
			list[randomIndex] = temp;
		}
	}

}
