using System;
using Paris.Engine;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Names an attack state of an enemy as its editor lists it: the name of a value of
    /// Enemy.EnemyAttackState, or "Name (Kind)" for a value of a derived enemy's KindAttackState
    /// enum. Index is that value.
    /// </summary>
    public class EnemyAttackStateID : CollectionIDStringIndexed
    {
        private Enemy _source;

        public EnemyAttackStateID()
        {
        }

        public EnemyAttackStateID(string id) : base(id)
        {
        }

        /// <summary>
        /// The enemy whose attack states the ID is chosen from.
        /// </summary>
        public void SetSource(Enemy source)
        {
            _source = source;
        }

        public override int Index
        {
            get
            {
                if (IsEmpty)
                {
                    return -1;
                }

                int open = ID.LastIndexOf(" (", StringComparison.Ordinal);
                if (open < 0)
                {
                    return Enum.TryParse(ID, out Enemy.EnemyAttackState value) ? (int)value : -1;
                }

                string name = ID.Substring(0, open);
                string kind = ID.Substring(open + 2).TrimEnd(')') + "AttackState";
                Type enumType = FindAttackStateEnum(kind);
                if (enumType == null || !Enum.IsDefined(enumType, name))
                {
                    return -1;
                }
                return Convert.ToInt32(Enum.Parse(enumType, name));
            }
        }

        private Type FindAttackStateEnum(string enumName)
        {
            for (Type type = _source?.GetType() ?? typeof(Enemy); type != null; type = type.BaseType)
            {
                Type nested = type.GetNestedType(enumName, global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic);
                if (nested != null && nested.IsEnum)
                {
                    return nested;
                }
            }

            foreach (Type type in typeof(Enemy).Assembly.GetTypes())
            {
                if (type.IsEnum && type.Name == enumName && type.DeclaringType != null && typeof(Enemy).IsAssignableFrom(type.DeclaringType))
                {
                    return type;
                }
            }
            return null;
        }

        public EnemyAttackStateID Clone()
        {
            EnemyAttackStateID clone = new EnemyAttackStateID(ID);
            clone._source = _source;
            return clone;
        }
    }
}
