/*
 * Shared constants for the two player ids and several float timings, plus helpers that pick the
 * opponent and test grid adjacency.
 */
using System;
using Framework.GameCore.Data;

namespace Games.Common
{
     public class M3Utils
     {
         public const int leftPlayerId = 1;
         public const int rightPlayerId = 2;
         public const int maxTimeoutSkipTurns = 5;

         public const float swapTime = .4f;
         public const float matchTime = .4f;
         public const float shiftTimePerCell = .15f;
         public const float spawnTime = .1f; 
         public const float fillTime = .4f;
         public const float afterMatchFillTime = .4f;

         /// <summary>
         /// Any id other than leftPlayerId maps to leftPlayerId, so 1 gives 2, 2 gives 1 and 7
         /// gives 1.
         /// </summary>
         public static int GetOpponentPlayerId(int playerId)
         {
             return playerId == leftPlayerId ? rightPlayerId : leftPlayerId;
         }

         /// <summary>
         /// True only for orthogonal neighbours; diagonals and the same cell give false.
         /// </summary>
         public static bool IsNeighbourCell(CellPoint cellPoint1, CellPoint cellPoint2) 
         {
             return (cellPoint1.x == cellPoint2.x && Math.Abs(cellPoint1.z - cellPoint2.z) == 1) || 
                    (cellPoint1.z == cellPoint2.z && Math.Abs(cellPoint1.x - cellPoint2.x) == 1);
         } 
     }
}
