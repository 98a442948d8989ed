/*
 * One read-only leaderboard entry holding rank, name, score and object id, all fixed by the
 * constructor.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RankingData
{
	public readonly int rankNum;
	public readonly string name;
	public readonly int score;
	public readonly string objectid;

	public RankingData(int rankNum, string name, int score, string objectid){
		this.rankNum = rankNum;
		this.name = name;
		this.score = score;
		this.objectid = objectid;
	}
}
