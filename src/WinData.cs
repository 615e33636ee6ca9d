/*
 * Turns a finished run's play time and score, compared with their estimates, into a proportion and
 * a grade from 0 to 4, where lower is better, and from that grade decides the awarded material.
 * All the work happens in the constructor; the other methods only read the stored results.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zalvavo
{
	public class WinData
	{
		private float _totalPlayTime;

		private float _estimatePlayTime;

		private float _totalScore;

		private float _estimateScore;

		private float _scoreProportion;

		private int _playTimeValue = -1;

		private int _scoreValue = -1;

		private List<AllMaterials> _materials;

		private AllMaterials _specialMaterial;

		public float TotalScore
		{
			get
			{
				return _totalScore;
			}

			set
			{
				_totalScore = value;
			}
		}

		public int ScoreValue
		{
			get
			{
				return _scoreValue;
			}

			set
			{
				_scoreValue = value;
			}
		}

		public int PlayTimeValue
		{
			get
			{
				return _playTimeValue;
			}

			set
			{
				_playTimeValue = value;
			}
		}

		public float TotalPlayTime
		{
			get
			{
				return _totalPlayTime;
			}

			set
			{
				_totalPlayTime = value;
			}
		}

		public float EstimatePlayTime
		{
			get
			{
				return _estimatePlayTime;
			}

			set
			{
				_estimatePlayTime = value;
			}
		}

		public WinData(float totalPlayTime, float estimatePlayTime,
			float totalScore, float estimateScore,
			AllMaterials specialMaterial,
			List<AllMaterials> materials)
		{
			_totalPlayTime = totalPlayTime;
			_estimatePlayTime = estimatePlayTime;
			_estimateScore = estimateScore;
			_totalScore = totalScore;
			_specialMaterial = specialMaterial;

			// Finishing faster than the estimate, or less than 0.1 past it, gives 1; a slower run
			// gives estimate / total, so 100 estimated against 200 taken gives 0.5.
			float playTimeValue;

			if (_totalPlayTime - _estimatePlayTime < 0)
				playTimeValue = 1;
			else if (_totalPlayTime - _estimatePlayTime < 0.1)
				playTimeValue = 1;
			else
				playTimeValue = _estimatePlayTime / _totalPlayTime;

			// Time and score each weigh half. Meeting the estimated score, or an estimate of 0
			// (which also avoids dividing by zero), gives the full 0.5. Time value 0.5 with 50 of
			// 100 points gives 0.25 + 0.25 = 0.5.
			if (_totalScore >= _estimateScore || _estimateScore == 0)
				_scoreProportion = playTimeValue * 0.5f + 0.5f;
			else
				_scoreProportion = playTimeValue * 0.5f + _totalScore * 0.5f / _estimateScore;

			// A proportion of 0.5 falls in the band from 0.5 to below 0.8, which is grade 2.
			if (_scoreProportion < 0.3f)
				_scoreValue = 4;
			else if (_scoreProportion < 0.5f)
				_scoreValue = 3;
			else if (_scoreProportion < 0.8f)
				_scoreValue = 2;
			else if (_scoreProportion < 0.9f)
				_scoreValue = 1;
			else if (_scoreProportion <= 1)
				_scoreValue = 0;

			_materials = materials;
		}

		public AllMaterials GetFinalMaterial()
		{
			// Grades 0 and 1 (a proportion of 0.8 or more) earn the special material, the same
			// test that IsGetedAward uses.
			if (_scoreValue <= 1)
				return _specialMaterial;

			Random tempInt = new Random(Guid.NewGuid().GetHashCode());
			AllMaterials material = (AllMaterials)tempInt.Next(1);
			return material;
		}

		public bool IsGetedAward()
		{

			if (_scoreValue <= 1)
				return true;

			return false;
		}

		public float GetFinalScoreProportion()
		{
			return _scoreProportion;
		}

		public List<AllMaterials> GetMaterials()
		{
			return _materials;
		}
	}
}
