/*
 * Serializable board cell: its coordinate, the PezzoScacchi on it (null means free, as IsLibera
 * checks), two flags, and a castling piece with its destination cell.
 */
using System;
using UnityEngine;

namespace CalveNor.TalviDex.Scacchi{
	[Serializable]
	public class Casella
	{
		public Vector2Int coordinate;
		public PezzoScacchi pezzoSopra;
		public bool enPassant;
		public bool arrocco;
		
		public PezzoScacchi torreArrocco;
		public Casella casellaDoveLaTorreDeveAndareDopoArrocco;
		
		public bool IsLibera(){
			return pezzoSopra == null;
		}
	}
}
