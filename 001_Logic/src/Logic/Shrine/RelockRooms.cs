/*
 * One-shot Mixed shrine effect that returns some cleared standard rooms to an uncleared state. It
 * is offered only while at least one such room exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic.Buffs;
using Lorrevia.Utils;
using UnityEngine;

namespace Logic.Shrine
{
    class RelockRooms : ShrineEffect
    {
        public static readonly string EffectId = "ShrineRelockRooms";
        public override string Id
        {
            get { return EffectId; }
        }

        public override ShrineEffectCategories ShrineCategory
        {
            get { return ShrineEffectCategories.Mixed; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            if (isLoading)
                return;

            // Candidates must be both Clear and standard by definition; all other rooms are
            // skipped.
            List<RoomScript> rooms = new List<RoomScript>();

            foreach (RoomScript room in StageScript.Instance.Rooms)
            {
                if (room.RoomState != RoomScript.RoomStates.Clear)
                    continue;

                if (!room.room.Definition.IsStandard)
                    continue;

                rooms.Add(room);
            }

            // The random count is capped by the number of candidates, so with two candidates at
            // most two rooms are chosen. With none, pickCount is 0 and nothing happens.
            int pickCount = Math.Min(rooms.Count, GameMath.Random.Next(1, 4));
            if (pickCount > 0)
            {
                // The loop below unclears every room still in the list after Pick, so the
                // selection depends on Pick narrowing the list in place.
                GameMath.Pick(rooms, pickCount);
                foreach (RoomScript room in rooms)
                {
                    room.UnclearRoom();
                }
            }
        }

        public override bool IsAvailable
        {
            get
            {
                foreach (RoomScript room in StageScript.Instance.Rooms)
                {
                    // Uses the same test as the candidate filter and stops at the first match.
                    if (room.room.Definition.IsStandard && room.RoomState == RoomScript.RoomStates.Clear)
                        return true;
                }
                return false;
            }
        }
    }
}
