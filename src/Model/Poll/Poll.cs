using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Security;
using System.Linq.Expressions;
using System.Reflection;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Poll
{
    [PersistedEntity]    
    public class Poll : StorableObject
    {
        [PersistedProperty(Length = 500)]
        [PropertyContext("Html")]
        public virtual String Description { get; set; }
        [PersistedState]
        [PropertyContext("", typeof(IPollable))]
        [Required]
        public virtual System.Type EntityType { get; set; }
        [PersistedState]
        public virtual IList<IEntity> VotedEntities { get; set; }
        [PersistedState]
        public virtual bool Enabled { get; set; }
        [PersistedState]
        [Required]
        public virtual string AnswerPath { get; set; }      

        /// <summary>
        /// Unknown when type or path is missing, so callers need not look it up.
        /// </summary>
        private MappingType PropertyType
        {
            get
            {
                if (this.EntityType == null || string.IsNullOrEmpty(AnswerPath))
                    return MappingType.Unknown;

                return ModelStore.GetMappingType(this.EntityType, this.AnswerPath);
            }
        }   

        /// <summary>
        /// A related collection as the answer target means more than one answer can be chosen.
        /// </summary>
        public virtual bool IsMultipleChoice
        {
            get
            {
                if (this.EntityType == null || string.IsNullOrEmpty(AnswerPath))
                    return false;

                return ModelStore.GetMappingType(this.EntityType, this.AnswerPath) == MappingType.RelatedCollection;
            }
        }

        [PersistedState]
        [Required]
        public virtual String Question { get; set; }

        /// <summary>
        /// Loads each chosen entity as the collection's element type and adds it to the answer
        /// collection when the containment check fails, then records the voter once and saves.
        /// </summary>
        public virtual void UpdateValues(IEntity instance, List<Guid> value)
        {            
            var type = ModelStore.GetPropertyType(instance.GetType(), this.AnswerPath).GetContentType();
            foreach (var v in value)
            {
                var targetInstance = EntityStore.Load(type, v);
                if (!ValueRetriever.ContainsValue(instance, this.AnswerPath, targetInstance))
                    ValueRetriever.AddValue(instance, this.AnswerPath, targetInstance);
            }
            if (!this.VotedEntities.Contains(instance))
                this.VotedEntities.Add(instance);

            EntityHelper.Save(instance);
        }      

        /// <summary>
        /// A dynamic enumerator answer arrives as an identifier and is loaded as the property's type
        /// before it is set; the voter is recorded once.
        /// </summary>
        public virtual void UpdateValue(IEntity instance, object value)
        {
            var propertyType = ModelStore.GetMappingType(instance.GetType(), this.AnswerPath);
            // The mapping is read from the instance's own type, not from EntityType.
            if (propertyType == MappingType.DynamicEnumerator)
            {
                value = EntityStore.Load(ModelStore.GetPropertyType(instance.GetType(), this.AnswerPath), value);
            }

            ValueRetriever.SetValue(instance, this.AnswerPath, value);
            if (!VotedEntities.Contains(instance))
                VotedEntities.Add(instance);

            EntityHelper.Save(instance);                      
        }

        /// <summary>
        /// Answer options depend on the target mapping: yes/no for bool, enum values, or every
        /// stored entity of the type. Other targets throw NotSupportedException.
        /// </summary>
        public virtual List<PollAnswer> GetAnswers()
        {
            var type = ModelStore.GetPropertyType(this.EntityType, this.AnswerPath);

            switch (ModelStore.GetMappingType(this.EntityType, this.AnswerPath))
            {
                case MappingType.Property:
                    {               
                        if (type == typeof(bool))
                            return this.GetBoolAnswers();

                        // A property that is neither bool nor enum falls through to the exception.
                        if (type.Inherits<Enum>())
                            return this.GetEnumAnswers();
                    }
                    break;
                case MappingType.DynamicEnumerator: return GetDynamicEnumAnswers(type);
                case MappingType.RelatedCollection: return GetIListAnswers(type.GetContentType());
            }

            throw new NotSupportedException();
        }

        private List<PollAnswer> GetBoolAnswers()
        {
            return new List<PollAnswer>() { new PollAnswer("Ja", true), new PollAnswer("Nee", false) };
        }

        private List<PollAnswer> GetDynamicEnumAnswers(Type t)
        {
            var values = new List<PollAnswer>();
            // Each option shows the entity's text and carries its ID as the value.
            foreach(IEntity v in EntityStore.Query(t))
            {
                values.Add(new PollAnswer(v.ToString(), v.ID));
            }

            return values;
        }

        private List<PollAnswer> GetEnumAnswers()
        {
            var items = ModelStore.GetEnumValues(this.EntityType, this.AnswerPath);
            var values = new List<PollAnswer>();

            foreach (var kv in items)
            {
                values.Add(new PollAnswer(kv.Value, kv.Key));
            }

            return values;
        }

        private List<PollAnswer> GetIListAnswers(Type t)
        {
            var answers = new List<PollAnswer>();
            var all = EntityStore.Query(t);
            foreach (IEntity a in all)
            {
                answers.Add(new PollAnswer(a.ToString(), a.ID));
            }

            return answers;
        }

        /// <summary>
        /// Insert and update both require AnswerPath to name a property of EntityType.
        /// </summary>
        protected override void ValidateInsert(ValidationContext context)
        {
            if (!ModelStore.HasProperty(this.EntityType, this.AnswerPath))
            {
                context.Add("AnswerPath", CALRIBEX.TELRARA.Resources.Message.PathDoesNotExist);
            }
        }

        protected override void ValidateUpdate(ValidationContext context)
        {
            if (!ModelStore.HasProperty(this.EntityType, this.AnswerPath))
            {
                context.Add("AnswerPath", CALRIBEX.TELRARA.Resources.Message.PathDoesNotExist);
            }
        }
    }
}
