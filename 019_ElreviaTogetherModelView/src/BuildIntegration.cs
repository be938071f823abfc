namespace Elrevia.Together.ModelView {
}
