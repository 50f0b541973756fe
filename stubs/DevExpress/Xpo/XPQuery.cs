// Stand-in for DevExpress.Xpo.XPQuery<T>: LINQ over a session's objects with the null handling of a database query.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace DevExpress.Xpo
{
    /// <summary>
    /// LINQ over the session's objects of T. Queries run as LINQ to Objects, rewritten so that a
    /// path through a null reference (x.Customer.Id with no customer) gives the default value
    /// instead of throwing, and Max/Min/Average of nothing give the default, as a database would.
    /// </summary>
    public class XPQuery<T> : IOrderedQueryable<T>
    {
        readonly Session session;

        public XPQuery(Session session) : this(session, false) { }

        public XPQuery(Session session, bool inTransaction)
        {
            this.session = session;
            InTransaction = inTransaction;
        }

        public Session Session => session;

        public bool InTransaction { get; }

        public Type ElementType => typeof(T);

        public Expression Expression => Expression.Constant(this, typeof(IQueryable<T>));

        public IQueryProvider Provider => NullSafeQueryProvider.Instance;

        // Query<T>() reads what the data store holds: objects new in the session are seen only in transaction (QueryInTransaction).
        public IEnumerator<T> GetEnumerator() => session.LiveObjects(typeof(T)).Where(o => InTransaction || !session.IsNewObject(o)).Cast<T>().ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    sealed class NullSafeQuery<T> : IOrderedQueryable<T>
    {
        public NullSafeQuery(Expression expression)
        {
            Expression = expression;
        }

        public Type ElementType => typeof(T);

        public Expression Expression { get; }

        public IQueryProvider Provider => NullSafeQueryProvider.Instance;

        public IEnumerator<T> GetEnumerator() => NullSafeQueryProvider.Linq.CreateQuery<T>(NullSafeRewriter.Rewrite(Expression)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    sealed class NullSafeQueryProvider : IQueryProvider
    {
        public static readonly NullSafeQueryProvider Instance = new NullSafeQueryProvider();
        public static readonly IQueryProvider Linq = new EnumerableQuery<object>(new object[0]);
        static readonly HashSet<string> defaultOnEmpty = new HashSet<string> { "Max", "Min", "Average" };

        public IQueryable CreateQuery(Expression expression)
        {
            Type elementType = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
            return (IQueryable)Activator.CreateInstance(typeof(NullSafeQuery<>).MakeGenericType(elementType), expression);
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new NullSafeQuery<TElement>(expression);

        public object Execute(Expression expression) => Linq.Execute(NullSafeRewriter.Rewrite(expression));

        public TResult Execute<TResult>(Expression expression)
        {
            try
            {
                return Linq.Execute<TResult>(NullSafeRewriter.Rewrite(expression));
            }
            catch (InvalidOperationException)
            {
                MethodCallExpression call = expression as MethodCallExpression;
                if (call != null && call.Method.DeclaringType == typeof(Queryable) && defaultOnEmpty.Contains(call.Method.Name)) return default(TResult);
                throw;
            }
        }
    }

    /// <summary>Turns a.B and a.M() on a reference that may be null into (a == null ? default : a.B).</summary>
    sealed class NullSafeRewriter : ExpressionVisitor
    {
        static readonly NullSafeRewriter instance = new NullSafeRewriter();

        public static Expression Rewrite(Expression expression) => instance.Visit(expression);

        static bool MayBeNull(Expression e)
        {
            return e != null && !e.Type.IsValueType && !(e is ParameterExpression) && !(e is ConstantExpression) && !(e is NewExpression);
        }

        /// <summary>A session query at the root becomes the list of its objects, so LINQ to Objects runs over them.</summary>
        protected override Expression VisitConstant(ConstantExpression node)
        {
            IQueryable source = node.Value as IQueryable;
            if (source == null || source is EnumerableQuery) return node;
            IEnumerable items = (IEnumerable)Activator.CreateInstance(typeof(List<>).MakeGenericType(source.ElementType), source);
            return Expression.Constant(Queryable.AsQueryable(items), node.Type);
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            Expression target = Visit(node.Expression);
            Expression access = node.Update(target);
            if (!MayBeNull(target)) return access;
            return Expression.Condition(Expression.Equal(target, Expression.Constant(null, target.Type)), Expression.Default(node.Type), access);
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            Expression target = Visit(node.Object);
            IEnumerable<Expression> arguments = node.Arguments.Select(Visit).ToList();
            Expression call = node.Update(target, arguments);
            if (node.Method.ReturnType == typeof(void) || !MayBeNull(target)) return call;
            return Expression.Condition(Expression.Equal(target, Expression.Constant(null, target.Type)), Expression.Default(node.Type), call);
        }
    }
}
