/*
 * Carries one component-type name, which is set only by the constructor because its setter is
 * private.
 */
namespace LabelDesigner {
    class ComponentDescriptor {
        private string componentType;

        public ComponentDescriptor(string componentType) {
            ComponentType = componentType;
        }

        public string ComponentType { get => componentType; private set => componentType = value; }
    }
}
