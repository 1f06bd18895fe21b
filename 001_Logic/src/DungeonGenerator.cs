/*
 * Grows a dungeon on an integer tile grid by attaching room layouts door to door, starting from a
 * start room at the origin, and saves or restores the result as XML. GenerateDungeon clears the
 * shared working state (placedRooms, roomConnections, availableDoors, tiles), then BuildMap places
 * rooms in a fixed order of types. Each placement goes through PlaceRoom(RoomDefinition). It tries
 * every door of the new layout against every open slot in availableDoors, rejects spots that
 * overlap tiles, marks the chosen cells and lets PlaceDoors register the new room's outward doors.
 * GetRoomBounds, PlaceDoors and GetRoomDoor share one transform from layout cells to world cells,
 * built from the start door's world tile and the room's rotation. Dungeon holds the finished
 * rooms, connections and boss, and its ParseXml rebuilds the rooms before resolving their links by
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorrevia.Utils;
using System;
using System.Xml.Linq;

public class DungeonGenerator : IEqualityComparer<Int2> {
    /// <summary>
    /// One room fixed on the grid: a layout, the world tile of its start door, a rotation, and the
    /// doors that lead to other rooms. Index is how connections and the XML refer to a room.
    /// </summary>
    public class PlacedRoom {
        private RoomDefinition definition;
        /// <summary>
        /// Direction from the neighbouring room into this room through the start door. The start
        /// door's world facing is Rotation+2 mod 4, and GetRoomBounds derives the layout rotation
        /// from it as Rotation-(startDoor.direction-2).
        /// </summary>
        private int rotation;
        /// <summary>
        /// World tile of the start door; for rooms attached by PlaceRoom this is the
        /// DoorData.Position just outside the neighbour's door.
        /// </summary>
        private Int2 startDoorPosition;
        private DoorDefinition startDoor;
        /// <summary>
        /// Pairs of one of this room's own doors and the room beyond it; both sides of a link add
        /// an entry, and PlaceRoom also adds the start door here.
        /// </summary>
        private List<KeyValuePair<DoorDefinition, PlacedRoom>> connectedRooms;
        private int roomIndex;
        public PlacedRoom(RoomDefinition definition, DoorDefinition startDoor, int rotation, Int2 startDoorPosition, int roomIndex) {
            this.startDoor = startDoor;
            this.definition = definition;
            this.rotation = rotation;
            this.startDoorPosition = startDoorPosition;
            this.connectedRooms = new List<KeyValuePair<DoorDefinition, PlacedRoom>>();
            this.roomIndex = roomIndex;
        }
        /// <summary>
        /// Used by ParseXml only, which fills the fields afterwards; the connections come later
        /// from ParseConnectedRooms.
        /// </summary>
        private PlacedRoom() {
            this.connectedRooms = new List<KeyValuePair<DoorDefinition, PlacedRoom>>();
        }
        public RoomDefinition Definition {get {return definition;}}
        public int Rotation {get {return rotation;}}
        public Int2 StartDoorPosition {get {return startDoorPosition;}}
        public DoorDefinition StartDoor {get {return startDoor;}}
        public List<KeyValuePair<DoorDefinition, PlacedRoom>> ConnectedRooms {get{return connectedRooms;}}

        public int Index {
            get {
            return roomIndex;
            }
        }

        // Checks if a specific door in the placed room is already used
        public bool IsDoorUsed(DoorDefinition dd) {
            // The start door counts as used even on the start room, where it leads nowhere, so
            // PlaceExtraConnections never opens it.
            if(dd == startDoor)
                return true;

            foreach(KeyValuePair<DoorDefinition, PlacedRoom> keyPair in connectedRooms) {
                if(keyPair.Key == dd) {
                    return true;
                }
            }

            return false;
        }

        public void AddConnectedRoom(DoorDefinition door, PlacedRoom room) {
            connectedRooms.Add(new KeyValuePair<DoorDefinition, PlacedRoom>(door, room));
        }

        /// <summary>
        /// "position" holds the world tile of the start door, while "startDoorPosition" holds that
        /// door's cell inside the layout; together with the direction it lets ParseXml find the
        /// same DoorDefinition again. Linked rooms are written by index, not nested.
        /// </summary>
        public void WriteXml(XElement xe) {
            XDocHelper.SetAttribute(xe, "id", definition.Id);
            XDocHelper.SetIntAttribute(xe, "type", (int)definition.RoomType);
            XDocHelper.SetInt2Attribute(xe, "position", StartDoorPosition);
            XDocHelper.SetIntAttribute(xe, "rotation", Rotation);
            XDocHelper.SetIntAttribute(xe, "index", roomIndex);
            XDocHelper.SetInt2Attribute(xe, "startDoorPosition", startDoor.CellPosition);
            XDocHelper.SetIntAttribute(xe, "startDoorDirection", startDoor.direction);

            XElement connectedRoomsEl = new XElement("ConnectedRooms");
            foreach(KeyValuePair<DoorDefinition, PlacedRoom> pair in this.connectedRooms) {
                XElement connectedRoomEl = new XElement("ConnectedRoom");
                XDocHelper.SetIntAttribute(connectedRoomEl, "roomIndex", pair.Value.Index);
                XDocHelper.SetInt2Attribute(connectedRoomEl, "doorPosition", pair.Key.CellPosition);
                XDocHelper.SetIntAttribute(connectedRoomEl, "doorDirection", pair.Key.direction);
                connectedRoomsEl.Add(connectedRoomEl);
            }
            xe.Add(connectedRoomsEl);
        }

        /// <summary>
        /// Restores everything except connectedRooms, which need every room of the dungeon to exist
        /// first, so Dungeon.ParseXml calls ParseConnectedRooms in a second pass. The layout is
        /// looked up by type, theme and id, so theme must be the one saved with the dungeon.
        /// </summary>
        public static PlacedRoom ParseXml(XElement xe, RoomThemes theme) {
            PlacedRoom result = new PlacedRoom();

            RoomTypes roomType = (RoomTypes)XDocHelper.ParseIntAttribute(xe, "type");
            result.definition = RoomDefinitionManager.GetRoom(roomType, theme, XDocHelper.GetAttribute(xe, "id"));
            result.startDoorPosition = XDocHelper.ParseInt2Attribute(xe, "position");
            result.rotation = XDocHelper.ParseIntAttribute(xe, "rotation");
            result.roomIndex = XDocHelper.ParseIntAttribute(xe, "index");

            Int2 startDoorPos = XDocHelper.ParseInt2Attribute(xe, "startDoorPosition");
            int startDoorDir = XDocHelper.ParseIntAttribute(xe, "startDoorDirection");
            result.startDoor = result.definition.GetDoor(startDoorPos, startDoorDir);
            return result;
        }

        /// <summary>
        /// Resolves each saved link through d.GetRoom, so d must already hold all rooms; an index
        /// with no matching room yields a null entry in the list.
        /// </summary>
        public void ParseConnectedRooms(XElement xe, Dungeon d) {
            XElement connectedRoomsEl = xe.Element("ConnectedRooms");
            foreach(XElement connectedRoomEl in connectedRoomsEl.Elements()) {
                Int2 doorPos = XDocHelper.ParseInt2Attribute(connectedRoomEl, "doorPosition");
                int doorDir = XDocHelper.ParseIntAttribute(connectedRoomEl, "doorDirection");
                DoorDefinition door = definition.GetDoor(doorPos, doorDir);

                PlacedRoom room = d.GetRoom(XDocHelper.ParseIntAttribute(connectedRoomEl, "roomIndex"));
                this.connectedRooms.Add(new KeyValuePair<DoorDefinition, PlacedRoom>(door, room));
            }
        }
    }

    /// <summary>
    /// A doorway between two rooms. Room1/Door1 and Room2/Door2 are its two sides, Position is the
    /// Room1 tile at the doorway and Direction is the world facing of Door2.
    /// </summary>
    public class RoomConnection {
        private PlacedRoom room1;
        private PlacedRoom room2;
        private DoorDefinition door1;
        private DoorDefinition door2;
        private Int2 position;
        private int direction;
        public RoomConnection(Int2 position, int direction, PlacedRoom room1, PlacedRoom room2, DoorDefinition door1, DoorDefinition door2) {
            this.position = position;
            this.direction = direction;
            this.room1 = room1;
            this.door1 = door1;
            this.room2 = room2;
            this.door2 = door2;
        }
        /// <summary>
        /// Only for ParseXml, which fills every field.
        /// </summary>
        private RoomConnection() {

        }

        public PlacedRoom Room1 {get {return room1;}}
        public PlacedRoom Room2 {get {return room2;}}
        public DoorDefinition Door1 {get {return door1;}}
        public DoorDefinition Door2 {get {return door2;}}
        public Int2 Position {get {return position;}}
        public int Direction {get {return direction;}}

        /// <summary>
        /// Rooms are stored by Index and doors by layout cell plus layout direction, matching how
        /// ParseXml looks them up.
        /// </summary>
        public void WriteXml(XElement xe) {
            XDocHelper.SetInt2Attribute(xe, "position", this.position);
            XDocHelper.SetIntAttribute(xe, "direction", this.direction);
            XDocHelper.SetIntAttribute(xe, "room1", this.room1.Index);
            XDocHelper.SetIntAttribute(xe, "room2", this.room2.Index);
            XDocHelper.SetInt2Attribute(xe, "door1Pos", this.door1.CellPosition);
            XDocHelper.SetIntAttribute(xe, "door1Dir", this.door1.direction);
            XDocHelper.SetInt2Attribute(xe, "door2Pos", this.door2.CellPosition);
            XDocHelper.SetIntAttribute(xe, "door2Dir", this.door2.direction);
        }

        /// <summary>
        /// Needs d to contain both rooms already; GetRoom returns null for an unknown index, and
        /// reading Definition from that null room then throws.
        /// </summary>
        public static RoomConnection ParseXml(XElement xe, Dungeon d) {
            RoomConnection result = new RoomConnection();
            result.position = XDocHelper.ParseInt2Attribute(xe, "position");
            result.direction = XDocHelper.ParseIntAttribute(xe, "direction");
            int room1Index = XDocHelper.ParseIntAttribute(xe, "room1");
            result.room1 = d.GetRoom(room1Index);
            int room2Index = XDocHelper.ParseIntAttribute(xe, "room2");
            result.room2 = d.GetRoom(room2Index);

            Int2 door1Pos = XDocHelper.ParseInt2Attribute(xe, "door1Pos");
            int door1Dir = XDocHelper.ParseIntAttribute(xe, "door1Dir");
            result.door1 = result.room1.Definition.GetDoor(door1Pos, door1Dir);

            Int2 door2Pos = XDocHelper.ParseInt2Attribute(xe, "door2Pos");
            int door2Dir = XDocHelper.ParseIntAttribute(xe, "door2Dir");
            result.door2 = result.room2.Definition.GetDoor(door2Pos, door2Dir);

            return result;
        }
    }

    /// <summary>
    /// A candidate placement: which door of the new layout (DoorDef) would sit on which open slot
    /// (DoorData).
    /// </summary>
    private struct AvailablePosition {
        public DoorDefinition DoorDef;
        public DoorData DoorData;
        public AvailablePosition(DoorDefinition definition, DoorData data) {
            this.DoorDef = definition;
            this.DoorData = data;
        }
    }

    /// <summary>
    /// An open door of a placed room. Position is the tile just outside the door, where a new
    /// room's start door would go, Direction is the door's world facing, Door is the layout door
    /// and Room its owner.
    /// </summary>
    private class DoorData {
        private DoorDefinition door;
        private PlacedRoom room;
        private Int2 position;
        private int direction;
        public DoorData(Int2 position, int direction, DoorDefinition door, PlacedRoom room) {
            this.door = door;
            this.room = room;
            this.position = position;
            this.direction = direction;
        }

        public DoorDefinition Door {get {return door;}}
        public PlacedRoom Room {get {return room;}}
        public Int2 Position {get {return position;}}
        public int Direction {get {return direction;}}
    }

    /// <summary>
    /// Finished result of a generation run or of ParseXml.
    /// </summary>
    public class Dungeon {
        private EnemyDefinition boss;
        private List<DungeonGenerator.PlacedRoom> rooms = new List<DungeonGenerator.PlacedRoom>();
        private List<DungeonGenerator.RoomConnection> connections = new List<DungeonGenerator.RoomConnection>();
        private RoomThemes theme;
        public Dungeon(List<DungeonGenerator.PlacedRoom> rooms, List<DungeonGenerator.RoomConnection> connections, EnemyDefinition boss, RoomThemes theme) {
            this.rooms = rooms;
            this.connections = connections;
            this.boss = boss;
            this.theme = theme;
        }

        private Dungeon() {
            this.rooms = new List<DungeonGenerator.PlacedRoom>();
            this.connections = new List<DungeonGenerator.RoomConnection>();
        }

        public List<PlacedRoom> Rooms {get {return rooms;}}
        public List<RoomConnection> Connections {get{return connections;}}
        public EnemyDefinition Boss {get {return boss;}}
        public RoomThemes Theme {get {return theme;}}
        /// <summary>
        /// Linear search by Index rather than by list position; returns null when no room has that
        /// index.
        /// </summary>
        public PlacedRoom GetRoom(int index) {
            foreach(PlacedRoom r in rooms) {
                if(r.Index == index)
                    return r;
            }

            return null;
        }

        /// <summary>
        /// Requires boss to be set, since its Id is written. Rooms are written in list order, which
        /// ParseXml relies on when pairing Room elements with parsed rooms.
        /// </summary>
        public void WriteXml(XElement xe) {
            XDocHelper.SetIntAttribute(xe, "theme", (int)theme);
            XDocHelper.SetAttribute(xe, "boss", this.boss.Id);

            // Rooms
            XElement roomsEl = new XElement("Rooms");
            foreach(DungeonGenerator.PlacedRoom r in rooms) {
                XElement room = new XElement("Room");
                r.WriteXml(room);
                roomsEl.Add(room);
            }
            xe.Add(roomsEl);

            // Corridors
            XElement corridorsEl = new XElement("Corridors");
            foreach(RoomConnection rc in connections) {
                XElement corridor = new XElement("Corridor");
                rc.WriteXml(corridor);
                corridorsEl.Add(corridor);
            }
            xe.Add(corridorsEl);
        }

        /// <summary>
        /// Three passes: create all rooms, then link them, then read corridors, because links and
        /// corridors refer to rooms by index and GetRoom only finds rooms already added.
        /// </summary>
        public static Dungeon ParseXml(XElement xe) {
            Dungeon result = new Dungeon();
            result.theme = (RoomThemes)XDocHelper.ParseIntAttribute(xe, "theme");
            result.boss = EnemyDefinitionManager.GetEnemy(XDocHelper.GetAttribute(xe, "boss"));
            XElement roomsEl = xe.Element("Rooms");
            foreach(XElement roomEl in roomsEl.Elements()) {
                PlacedRoom pr = PlacedRoom.ParseXml(roomEl, result.theme);
                result.rooms.Add(pr);
            }

            // The second pass walks the same Room elements in the same order as the first, so
            // roomIndex is the list position of the room parsed from each element.
            int roomIndex = 0;
            foreach(XElement roomEl in roomsEl.Elements()) {
                PlacedRoom pr = result.rooms[roomIndex];
                pr.ParseConnectedRooms(roomEl, result);
                roomIndex++;
            }

            XElement corridorsEl = xe.Element("Corridors");
            foreach(XElement corridorEl in corridorsEl.Elements()) {
                RoomConnection rc = RoomConnection.ParseXml(corridorEl, result);
                result.connections.Add(rc);
            }

            return result;
        }
    }

    /// <summary>
    /// Both comparer members forward to Int2's own Equals and GetHashCode; the constructor hands
    /// this object to the tiles dictionary as its key comparer.
    /// </summary>
    bool IEqualityComparer<Int2>.Equals(Int2 x, Int2 y) {
        return x.Equals(y);
    }

    int IEqualityComparer<Int2>.GetHashCode(Int2 obj) {
        return obj.GetHashCode();
    }


    /// <summary>
    /// Rolled once per eligible door pair in PlaceExtraConnections.
    /// </summary>
    private const float CONNECTION_CHANCE = 0.4f;
    private const float TREASURE_ROOM_CHANCE = 0.5f;
    private const float LORE_ROOM_CHANCE = 0.5f;
    private const float SHRINE_ROOM_CHANCE = 0.7f;
    private const float SECRET_ROOM_CHANCE = 1f;
    private const float CHALLENGE_ROOM_CHANCE = 0.5f;
    /// <summary>
    /// Scaled by HazardRoomChanceFactor before use; a factor of 0.5 gives 0.35.
    /// </summary>
    private const float HAZARD_ROOM_CHANCE = 0.7f;
    private List<PlacedRoom> placedRooms = new List<PlacedRoom>();
    private List<RoomConnection> roomConnections = new List<RoomConnection>();
    /// <summary>
    /// Open doors of placed rooms whose outside tile is still free; PlaceDoors adds to and prunes
    /// it, and PlaceRoom chooses from it.
    /// </summary>
    private List<DoorData> availableDoors = new List<DoorData>();
    /// <summary>
    /// Every world cell covered by a room, mapped to that room; used for overlap tests, pruning
    /// blocked slots and the neighbour scans of PlaceExtraConnections.
    /// </summary>
    private Dictionary<Int2, PlacedRoom> tiles;
    private float hazardRoomChanceFactor = 1f;

    private bool alwaysSpawnTreasure;
    /// <summary>
    /// Per-boss spawn counts supplied by the caller; while null, PlaceBossRoom skips the
    /// least-spawned filter and the counting.
    /// </summary>
    private Dictionary<EnemyDefinition, int> spawnedBosses;
    private int currentLevel;
    /// <summary>
    /// Set by PlaceBossRoom and handed to the Dungeon.
    /// </summary>
    private EnemyDefinition boss;
    private FastRandom random;
    public DungeonGenerator(FastRandom random) {
        this.random = random;
        // Passing this makes the dictionary use the comparer members above.
        this.tiles = new Dictionary<Int2, PlacedRoom>(this);
    }

    public bool AlwaysSpawnTreasure {get {return alwaysSpawnTreasure;} set {alwaysSpawnTreasure = value;}}
    public float HazardRoomChanceFactor {get {return hazardRoomChanceFactor;} set {hazardRoomChanceFactor = value;}}

    /// <summary>
    /// The reference is kept, so the incremented counts PlaceBossRoom writes land in the caller's
    /// dictionary.
    /// </summary>
    public void SetSpawnedBosses(Dictionary<EnemyDefinition, int> spawnedBosses) {
        this.spawnedBosses = spawnedBosses;
    }
    /// <summary>
    /// Resets the working state so one generator can build several dungeons; boss is not cleared
    /// here but is reassigned by PlaceBossRoom.
    /// </summary>
    public Dungeon GenerateDungeon(int roomCount, int currentLevel, RoomThemes roomTheme, GameDifficulty difficulty) {
        this.currentLevel = currentLevel;
        placedRooms.Clear();
        availableDoors.Clear();
        tiles.Clear();
        roomConnections.Clear();

        BuildMap(roomCount, roomTheme, difficulty);
        return new Dungeon(placedRooms, roomConnections, boss, roomTheme);
    }

    /// <summary>
    /// Renders a 41 by 41 character map of cells -20..20 on both axes. Each occupied cell gets 'A'
    /// plus its room's position in placedRooms, free cells get '.', and open slots inside the
    /// window are overwritten with an arrow for their direction.
    /// </summary>
    void DebugRooms() {
        int offset = 20;
        int size = offset*2+1;
        char[,] level = new char[size,size];

        for(int y = -offset; y <= offset; y++) {
            for(int x = -offset; x <= offset; x++) {
                PlacedRoom pr;
                if(tiles.TryGetValue(new Int2(x, y), out pr)) {
                    level[x + offset, y + offset] = (char)((int)'A' + placedRooms.IndexOf(pr));
                } else {
                    level[x + offset, y + offset] = '.';
                }
            }
        }

        foreach(DoorData dd in availableDoors) {
            Int2 pos = dd.Position;
            if(GameMath.InsideBounds(new Int2(-offset, -offset), new Int2(offset), pos)) {
                char c = '>';

                switch((GameMath.Direction)dd.Direction) {
                    case GameMath.Direction.RIGHT:
                        c = '>';
                        break;
                    case GameMath.Direction.UP:
                        c = '^';
                        break;
                    case GameMath.Direction.LEFT:
                        c = '<';
                        break;
                    case GameMath.Direction.DOWN:
                        c = 'v';
                        break;
                }

                level[pos.x+offset, pos.y+offset] = c;
            }
        }
    }

    /// <summary>
    /// The order matters because each room can only attach to doors of rooms placed before it.
    /// PlaceRoom gives up silently when nothing fits, so the final room count can be lower than
    /// asked.
    /// </summary>
    void BuildMap(int roomCount, RoomThemes roomTheme, GameDifficulty difficulty) {
        PlaceStartRoom(roomTheme, difficulty);

        // Layouts for the three basic types are fetched and shuffled once, then handed out in
        // order by PlaceRandomRoom.
        Dictionary<RoomTypes, List<RoomDefinition>> roomLayouts = new Dictionary<RoomTypes, List<RoomDefinition>>(3);
        Dictionary<RoomTypes, int> nextLayoutIndex = new Dictionary<RoomTypes, int>(3);
        for(int i = 0; i < 3; i++) {
            RoomTypes roomType = (RoomTypes)(i+1); // BasicRoom1, BasicRoom2 etc
            List<RoomDefinition> validLayouts = new List<RoomDefinition>();
            RoomDefinitionManager.GetLayouts(roomType, currentLevel, roomTheme, difficulty, validLayouts);
            random.Shuffle(validLayouts);
            roomLayouts.Add(roomType, validLayouts);
            nextLayoutIndex.Add(roomType, 0);
        }

        // Example: roomCount 7 gives 3 basic rooms before the key and special rooms and 4 after
        // them.
        int firstPhaseRoomCount = roomCount / 2;
        int secondPhaseRoomCount = roomCount - firstPhaseRoomCount;

        for(int i = 0; i < firstPhaseRoomCount; i++) {
            PlaceRandomRoom(roomLayouts, nextLayoutIndex);
        }

        PlaceRoom(RoomTypes.Key, roomTheme, difficulty);

        List<KeyValuePair<float, RoomTypes>> specialRooms = new List<KeyValuePair<float, RoomTypes>>();
        // When forced, Treasure is placed here and left out of the random candidates, so it cannot
        // be placed a second time.
        if(alwaysSpawnTreasure) {
            PlaceRoom(RoomTypes.Treasure, roomTheme, difficulty);
        } else {
            specialRooms.Add(new KeyValuePair<float, RoomTypes>(TREASURE_ROOM_CHANCE, RoomTypes.Treasure));
        }

        specialRooms.Add(new KeyValuePair<float, RoomTypes>(LORE_ROOM_CHANCE, RoomTypes.Lore));
        specialRooms.Add(new KeyValuePair<float, RoomTypes>(SHRINE_ROOM_CHANCE, RoomTypes.Shrine));
        specialRooms.Add(new KeyValuePair<float, RoomTypes>(HAZARD_ROOM_CHANCE * hazardRoomChanceFactor, RoomTypes.Hazard));
        specialRooms.Add(new KeyValuePair<float, RoomTypes>(CHALLENGE_ROOM_CHANCE, RoomTypes.Challenge));

        int specialRoomCount = GameGlobals.SpecialRoomCount(currentLevel, difficulty);

        // Only Treasure, Shrine, Hazard and Lore are placed now; Challenge waits until after the
        // second phase of basic rooms.
        List<RoomTypes> selectedTypes = random.RandomSelect(specialRooms, specialRoomCount, false);
        if(selectedTypes.Contains(RoomTypes.Treasure))
            PlaceRoom(RoomTypes.Treasure, roomTheme, difficulty);

        if(selectedTypes.Contains(RoomTypes.Shrine))
            PlaceRoom(RoomTypes.Shrine, roomTheme, difficulty);

        if(selectedTypes.Contains(RoomTypes.Hazard))
            PlaceRoom(RoomTypes.Hazard, roomTheme, difficulty);

        if(selectedTypes.Contains(RoomTypes.Lore))
            PlaceRoom(RoomTypes.Lore, roomTheme, difficulty);

        int minObelisks, maxObelisks;
        GameGlobals.GetObeliskRoomCount(currentLevel, difficulty, out minObelisks, out maxObelisks);
        int obeliskRoomCount = random.Next(minObelisks, maxObelisks+1);

        // Obelisk rooms go between the special rooms and the second phase, so later basic rooms
        // can attach to them.
        for(int i = 0; i < obeliskRoomCount; i++) {
            PlaceRoom(RoomTypes.Obelisk, roomTheme, difficulty);
        }

        for(int i = 0; i < secondPhaseRoomCount; i++) {
            PlaceRandomRoom(roomLayouts, nextLayoutIndex);
        }

        if(selectedTypes.Contains(RoomTypes.Challenge))
            PlaceRoom(RoomTypes.Challenge, roomTheme, difficulty);

        // The boss room comes after every other room except the secret room, and extra links are
        // added before the secret room is tried.
        PlaceBossRoom(roomTheme, difficulty);

        PlaceExtraConnections();

        if(random.RollDice(SECRET_ROOM_CHANCE))
            PlaceRoom(RoomTypes.Secret, roomTheme, difficulty);
    }

    /// <summary>
    /// Precondition: GameGlobals.Dungeon_RoomTypes must only yield types BuildMap put in the
    /// dictionaries, and each list must be non-empty, or the dictionary lookup or the indexing
    /// throws.
    /// </summary>
    void PlaceRandomRoom(Dictionary<RoomTypes, List<RoomDefinition>> rooms, Dictionary<RoomTypes, int> nextRoomIndex) {
        RoomTypes roomType = random.RandomSelect(GameGlobals.Dungeon_RoomTypes);
        List<RoomDefinition> availableRooms = rooms[roomType];
        // Post-increment: index is the current slot and the stored counter moves on. With 3
        // layouts, slots 0, 1 and 2 are used, the counter reaches 3 and is reset to 0 with a
        // reshuffle, so each layout is used once per cycle, even when its placement fails.
        int index = nextRoomIndex[roomType]++;
        PlaceRoom(availableRooms[index]);
        if(nextRoomIndex[roomType] >= rooms[roomType].Count) {
            // Loop back to start
            nextRoomIndex[roomType] = 0;
            random.Shuffle(rooms[roomType]);
        }
    }

    /// <summary>
    /// Adds random extra doorways between rooms that already touch. Each occupied tile is checked
    /// for an unused right-facing door (0) whose right neighbour belongs to a room with an unused
    /// left-facing door (2), and the same for down (3) against up (1).
    /// </summary>
    void PlaceExtraConnections() {
        Int2 min = new Int2(int.MaxValue);
        Int2 max = new Int2(int.MinValue);

        // First we need to figure out what size the dungeon should be
        foreach(PlacedRoom room in placedRooms) {
            Int2 roomMin, roomMax;
            // min and max are widened by each room's bounds, giving a rectangle that holds every
            // placed cell.
            GetRoomBounds(room.Definition, room.StartDoor, room.StartDoorPosition, room.Rotation, out roomMin, out roomMax);
            min = Int2.Min(min, roomMin);
            max = Int2.Max(max, roomMax);
        }

        for(int x = min.x; x < max.x; x++) {
            for(int y = min.y; y <= max.y; y++) {
                Int2 tile = new Int2(x, y);

                PlacedRoom pr;
                if(!tiles.TryGetValue(tile, out pr))
                    continue;

                // GetRoomDoor takes a world direction and returns null when the room has no door
                // on this tile facing that way.
                DoorDefinition rightDoor = GetRoomDoor(pr, tile, 0);

                if(rightDoor != null && !pr.IsDoorUsed(rightDoor)) {
                    Int2 adjacentTile = tile + Int2.Right;
                    PlacedRoom adjacentRoom;
                    if(tiles.TryGetValue(adjacentTile, out adjacentRoom)) {
                        DoorDefinition adjacentDoor = GetRoomDoor(adjacentRoom, adjacentTile, 2);
                        if(adjacentDoor != null) {
                            if(!adjacentRoom.IsDoorUsed(adjacentDoor)) {
                                if(random.RollDice(CONNECTION_CHANCE)) {
                                    pr.AddConnectedRoom(rightDoor, adjacentRoom);
                                    adjacentRoom.AddConnectedRoom(adjacentDoor, pr);
                                    // Both rooms list each other, so IsDoorUsed now rejects these
                                    // doors when later tiles are scanned.
                                    roomConnections.Add(new RoomConnection(tile, 2, pr, adjacentRoom, rightDoor, adjacentDoor));
                                }
                            }
                        }
                    }
                }

                DoorDefinition downDoor = GetRoomDoor(pr, tile, 3);

                if(downDoor != null && !pr.IsDoorUsed(downDoor)) {
                    Int2 adjacentTile = tile + Int2.Down;
                    PlacedRoom adjacentRoom;
                    if(tiles.TryGetValue(adjacentTile, out adjacentRoom)) {
                        DoorDefinition adjacentDoor = GetRoomDoor(adjacentRoom, adjacentTile, 1);
                        if(adjacentDoor != null) {
                            if(!adjacentRoom.IsDoorUsed(adjacentDoor)) {
                                if(random.RollDice(CONNECTION_CHANCE)) {
                                    pr.AddConnectedRoom(downDoor, adjacentRoom);
                                    adjacentRoom.AddConnectedRoom(adjacentDoor, pr);
                                    roomConnections.Add(new RoomConnection(tile, 1, pr, adjacentRoom, downDoor, adjacentDoor));
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    // Generates the starting room which is always the center
    void PlaceStartRoom(RoomThemes currentTheme, GameDifficulty difficulty) {
        RoomDefinition layout = RoomDefinitionManager.GetLayout(RoomTypes.Start, currentTheme, difficulty, currentLevel, random);

        // Any door of the layout can act as the start door; it is anchored at the origin with
        // index 0, which is also its position in placedRooms once added.
        DoorDefinition startDoor = random.PickOne(layout.Doors);
        int rotation = random.Next(4);

        PlacedRoom pr = new PlacedRoom(layout, startDoor, rotation, Int2.Zero, 0);

        Int2 min, max;
        // Cells are written to tiles before PlaceDoors, because PlaceDoors drops slots whose
        // outside tile is already taken.
        GetRoomBounds(layout, startDoor, Int2.Zero, rotation, out min, out max);

        for(int y = min.y; y <= max.y; y++) {
            for(int x = min.x; x <= max.x; x++) {
                tiles[new Int2(x, y)] = pr;
            }
        }

        //PLACE ROOM DOORS
        PlaceDoors(pr);
        placedRooms.Add(pr);
    }

    /// <summary>
    /// Draws one layout of the given type and tries to attach it; nothing is placed when no spot
    /// fits.
    /// </summary>
    void PlaceRoom(RoomTypes roomType, RoomThemes roomTheme, GameDifficulty difficulty) {
        RoomDefinition layout = RoomDefinitionManager.GetLayout(roomType, roomTheme, difficulty, currentLevel, random);
        PlaceRoom(layout);
    }

    /// <summary>
    /// Builds a map from each eligible boss to the exit layouts that list it, keeping bosses in
    /// first-seen order.
    /// </summary>
    void PlaceBossRoom(RoomThemes roomTheme, GameDifficulty difficulty) {
        List<RoomDefinition> bossRooms = new List<RoomDefinition>();
        RoomDefinitionManager.GetLayouts(RoomTypes.Exit, currentLevel, roomTheme, difficulty, bossRooms);

        List<EnemyDefinition> bosses = new List<EnemyDefinition>();
        Dictionary<EnemyDefinition, List<RoomDefinition>> allowedBossRooms = new Dictionary<EnemyDefinition, List<RoomDefinition>>();

        foreach(RoomDefinition rd in bossRooms) {
            foreach(string bossId in rd.Bosses) {
                List<RoomDefinition> rooms;

                EnemyDefinition bossEnemy = EnemyDefinitionManager.GetEnemy(bossId);
                if(bossEnemy == null) continue;
                // Outside Endless and DailyChallenge, bosses whose MinLevel is above the current
                // level are skipped; ids with no enemy definition are skipped too.
                if(difficulty != GameDifficulty.Endless && difficulty != GameDifficulty.DailyChallenge && bossEnemy.MinLevel > currentLevel)
                    continue;

                if(!allowedBossRooms.TryGetValue(bossEnemy, out rooms)) {
                    rooms = new List<RoomDefinition>();
                    allowedBossRooms.Add(bossEnemy, rooms);
                    bosses.Add(bossEnemy);
                }

                rooms.Add(rd);
            }
        }

        // Filter out bosses that have spawned too many times
        if(spawnedBosses != null) {
            // Keeps only the bosses with the lowest spawn count. Example: counts A 2, B 1, C 0
            // give a minimum of 0, so only C remains; bosses with no entry count as 0.
            int minBossSpawns = int.MaxValue;
            foreach(EnemyDefinition boss in bosses) {
                int spawnCount = GetBossSpawnCount(boss);
                spawnedBosses.TryGetValue(boss, out spawnCount);
                minBossSpawns = Math.Min(minBossSpawns, spawnCount);
            }

            for(int i = bosses.Count-1; i >= 0; i--) {
                int spawnCount = GetBossSpawnCount(bosses[i]);
                if(spawnCount > minBossSpawns) {
                    bosses.RemoveAt(i);
                }
            }
        }

        boss = random.PickOne(bosses);

        // The chosen boss's count is raised before its room is placed.
        if(spawnedBosses != null) {
            int count = GetBossSpawnCount(boss);
            spawnedBosses[boss] = count + 1;
        }
                
        // The room is drawn only from layouts that list this boss.
        List<RoomDefinition> possibleRooms = allowedBossRooms[boss];
        PlaceRoom(random.PickOne(possibleRooms));
    }

    /// <summary>
    /// TryGetValue leaves count at 0 for a boss with no entry. Callers check spawnedBosses for null
    /// first.
    /// </summary>
    private int GetBossSpawnCount(EnemyDefinition ed) {
        int count = 0;
        spawnedBosses.TryGetValue(ed, out count);
        return count;
    }

    /// <summary>
    /// Turns each non-start door of a just-placed room into a DoorData slot in world space. Then
    /// every slot, of any room, whose outside tile is now occupied is removed from availableDoors,
    /// including the slot this room was attached through.
    /// </summary>
    private void PlaceDoors(PlacedRoom placedRoom) {
        foreach(DoorDefinition dd in placedRoom.Definition.Doors) {
            if(dd == placedRoom.StartDoor)
                continue;

            // shiftAmount is the layout-to-world rotation, the same value GetRoomBounds computes.
            // Example: Rotation 1 and a start door facing 0 give 1-(0-2)=3, so a door facing 1 in
            // the layout faces (1+3+4)%4=0 in the world.
            int shiftAmount = placedRoom.Rotation - (placedRoom.StartDoor.direction - 2);
            Int2 tile = placedRoom.StartDoorPosition + Int2.RotateCCW(dd.CellPosition - placedRoom.StartDoor.CellPosition, shiftAmount);

            // The +4 keeps the sum non-negative, since shiftAmount can be -1 and C#'s % keeps the
            // sign of the left operand.
            int direction = (dd.direction + shiftAmount + 4) % 4;
            // offset is one step in the door's facing, so the slot is the tile just outside the
            // door.
            Int2 offset = Int2.RotateCCW(Int2.UnitX, direction);

            availableDoors.Add(new DoorData(tile + offset, direction, dd, placedRoom));
        }

        for(int i = 0; i < availableDoors.Count; i++) {
            if(tiles.ContainsKey(availableDoors[i].Position)) {
                // The i-- makes the loop revisit the index that the next element has shifted into.
                availableDoors.RemoveAt(i--);
                continue;
            }
        }
    }

    /// <summary>
    /// Tries each door of the layout as start door on each open slot, using the slot's direction as
    /// rotation, and keeps spots whose bounding rectangle overlaps no occupied tile.
    /// </summary>
    private void PlaceRoom(RoomDefinition definition) {
        List<KeyValuePair<float, AvailablePosition>> possiblePositions = new List<KeyValuePair<float, AvailablePosition>>();

        Int2 roomMin, roomMax;
        bool usingHazardDoors = false;
        // Go through every room having a door
        foreach(DoorDefinition roomDoor in definition.Doors) {
            foreach(DoorData doorData in availableDoors) {
                GetRoomBounds(definition, roomDoor, doorData.Position, doorData.Direction, out roomMin, out roomMax);

                bool canFit = true;

                // break only leaves the inner x loop; canFit stays false, so the candidate is
                // rejected even though later rows are still scanned.
                for(int y = roomMin.y; y <= roomMax.y; y++) {
                    for(int x = roomMin.x; x <= roomMax.x; x++) {
                        if(tiles.ContainsKey(new Int2(x, y))) {
                            canFit = false;
                            break;
                        }
                    }
                }

                if(canFit) {
                    // If the room we're adding has a door that we can connect to a Hazard-room, make sure the Hazard rooms are available by flagging them as available positions
                    if(doorData.Room.Definition.RoomType == RoomTypes.Hazard) 
                        usingHazardDoors = true;
                    
                    // The value paired with each candidate is 1/(Index*0.5+1): 1 for a door on the
                    // start room, 0.5 for room 2, 1/3 for room 4, so slots on earlier rooms get
                    // larger values.
                    possiblePositions.Add(new KeyValuePair<float, AvailablePosition>((1f / ((doorData.Room.Index * 0.5f) + 1)), new AvailablePosition(roomDoor, doorData)));
                }
            }
        }

        // Once any fitting slot is on a Hazard room, only Hazard-room slots remain as candidates.
        if(usingHazardDoors) {
            for(int i = possiblePositions.Count -1; i >= 0; i--) {
                if(possiblePositions[i].Value.DoorData.Room.Definition.RoomType != RoomTypes.Hazard)
                    possiblePositions.RemoveAt(i);
            }
        }

        // With no fitting slot the layout is dropped and the caller is not told.
        if(possiblePositions.Count == 0) {
            return;
        }
        AvailablePosition ap = random.RandomSelect(possiblePositions);
        // Index is placedRooms.Count, so indices run 0, 1, 2... in placement order and match list
        // positions.
        PlacedRoom room = new PlacedRoom(definition, ap.DoorDef, ap.DoorData.Direction, ap.DoorData.Position, placedRooms.Count);
        placedRooms.Add(room);
        // Room1 is the new room and Room2 the room it hangs off, so Position is the new room's
        // start door tile.
        roomConnections.Add(new RoomConnection(ap.DoorData.Position, ap.DoorData.Direction, room, ap.DoorData.Room, ap.DoorDef, ap.DoorData.Door));
        ap.DoorData.Room.AddConnectedRoom(ap.DoorData.Door, room);
        room.AddConnectedRoom(room.StartDoor, ap.DoorData.Room);

        // StartDoorPosition equals the slot position, so these are the same arguments as the
        // fitting test and the marked cells are exactly the ones checked.
        GetRoomBounds(definition, ap.DoorDef, room.StartDoorPosition, ap.DoorData.Direction, out roomMin, out roomMax);

        for(int y = roomMin.y; y <= roomMax.y; y++) {
            for(int x = roomMin.x; x <= roomMax.x; x++) {
                tiles[new Int2(x, y)] = room;
            }
        }

        // Called after the tiles are marked, so the used slot and any slots now covered by this
        // room are pruned.
        PlaceDoors(room);
    }

    /// <summary>
    /// Inverse of the PlaceDoors transform. It moves worldCell into the layout's frame by rotating
    /// its offset from the start door clockwise by the layout-to-world rotation and adding the
    /// start door's cell. It also turns the world direction into a layout direction, then looks for
    /// a door with that cell and facing, returning null if none matches.
    /// </summary>
    public static DoorDefinition GetRoomDoor(PlacedRoom room, Int2 worldCell, int rotation) {
        Int2 rot = worldCell - room.StartDoorPosition;
        rot = Int2.RotateCW(rot, (room.Rotation) - (room.StartDoor.direction - 2));
        rot = rot + room.StartDoor.CellPosition;

        // This equals rotation minus the layout-to-world rotation, mod 4; the +4 and +2 terms keep
        // the sum at least 3, so the result is never negative.
        rotation = (rotation + 4 -room.Rotation + (room.StartDoor.direction + 2)) % 4;

        foreach(DoorDefinition dd in room.Definition.Doors) {
            if(dd.CellPosition == rot && dd.direction == rotation) {
                return dd;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the world rectangle covered by a layout placed with startDoor on startDoorTile,
    /// where rotation is the direction from the neighbour into the room. It is first turned into
    /// the layout-to-world rotation r = rotation-(startDoor.direction-2) mod 4.
    /// </summary>
    public static void GetRoomBounds(RoomDefinition definition, DoorDefinition startDoor, Int2 startDoorTile, int rotation, out Int2 min, out Int2 max) {
        rotation -= startDoor.direction - 2;
        rotation = (rotation+4)%4;
        Int2 cellPos = startDoor.CellPosition;
        cellPos = Int2.RotateCCW(cellPos, rotation);
        // origo is the world tile of layout cell (0,0), found by subtracting the start door's
        // rotated cell offset from its world tile.
        Int2 origo = startDoorTile - cellPos;

        max = min = origo;
        // Each case extends from origo along the directions the layout's x and y axes point after
        // r counter-clockwise quarter turns; for odd r width and height swap. Example: Size (3,2),
        // r 1 and origo (5,5) give min (4,5) and max (5,7).
        switch(rotation) {
            case 0: // RIGHT
            max.x = origo.x + definition.Size.x-1;
            max.y = origo.y + definition.Size.y-1;
            break;
            case 3:
            // DOWN
            max.x = origo.x + (definition.Size.y - 1);
            min.y = origo.y - ((definition.Size.x - 1));
            break;
            case 2:
            // LEFT
            min.x = origo.x - ((definition.Size.x - 1));
            min.y = origo.y - ((definition.Size.y - 1));
            break;
            case 1:
            // UP
            min.x = origo.x - ((definition.Size.y - 1));
            max.y = origo.y + (definition.Size.x - 1);
            break;
        }
    }
}
