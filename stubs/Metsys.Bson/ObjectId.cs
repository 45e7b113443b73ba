// Stand-in for Metsys.Bson's ObjectId: hands on to the served MongoDB.Bson.ObjectId.
namespace Metsys.Bson
{
    public struct ObjectId
    {
        private readonly MongoDB.Bson.ObjectId _id;

        private ObjectId(MongoDB.Bson.ObjectId id) { _id = id; }

        public static ObjectId NewObjectId() => new ObjectId(MongoDB.Bson.ObjectId.GenerateNewId());

        public override string ToString() => _id.ToString();

        public static implicit operator string(ObjectId id) => id.ToString();
    }
}

